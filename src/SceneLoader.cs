/*
 * Each time it is enabled, this loading screen waits a second and then loads the scene named in
 * FIRST_SCENE_NAME in the background, showing progress as a fill bar and a percent label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System;
using System.Collections;
using System.Collections.Generic;

public class SceneLoader : MonoBehaviour 
{
	public string FIRST_SCENE_NAME = "Title";  
	
	private AsyncOperation asyncOper;
	public Image imgProgress;	
	public Text txtLoading;		//. 로딩퍼센트 텍스트
	
	void OnEnable()
	{
		Init();
	}
	
	void Init()
	{
		if( FIRST_SCENE_NAME.Equals(string.Empty))
		{
			UNative.Instance.ShowToastShort("First Scene is not set.");
			return;
		}
		
		txtLoading.text = "0%";
		
		StartCoroutine( IELoadLevelWithRealProgress() );		
	}
	
	IEnumerator IELoadLevelWithRealProgress()
	{
		yield return new WaitForSeconds( 1f );
		
		asyncOper = SceneManager.LoadSceneAsync( FIRST_SCENE_NAME );
		// With activation held back, Unity reports progress only up to 0.9, so the loop below ends
		// there.
		asyncOper.allowSceneActivation = false;
		
		while (asyncOper.progress < 0.9f)
		{
			imgProgress.fillAmount = asyncOper.progress;
			
			// For example, progress 0.45 shows a fill of 0.45 and the label 45%.
			txtLoading.text = string.Format("{0}%", Mathf.RoundToInt(100 * asyncOper.progress));
			
			yield return null;
		}			
		
		imgProgress.fillAmount = 1;
		txtLoading.text = "100%";

		// The bar is shown full for 0.2 s before the scene is allowed to activate.
		yield return new WaitForSeconds( 0.2f );
		
		asyncOper.allowSceneActivation = true;
	}
}
