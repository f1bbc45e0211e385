/*
 * Fades a sprite or a UI Text from opaque to transparent over half a second once StartFadeOut is
 * called, then deactivates its object. isSprite decides both which component Awake fetches and
 * which one the fade writes to, so it must be set before Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOut : MonoBehaviour
{
	#region Variables  
	//FadeOut Variables

	public bool isSprite = true;

	float mfDuration = 0.5f;
	float mfElapsedTime;
	float mfMin;
	float mfMax = 1f;
	bool isStart;
	SpriteRenderer sprite;
	Text text;
	float startTime = 0;
	#endregion

	#region Functions  
	// Awake is called when the script instance is being loaded.
	void Awake()
	{
		//FadeOut을 위한 SpriteRenderer
		if (isSprite) {
			sprite = GetComponent<SpriteRenderer>();
		} else {
			text = GetComponent<Text>();
		}
	}

	void Update()
	{
		if (!isStart) return;

		UpdateFadeOut();
	}

	public void StartFadeOut()
	{
		isStart = true;
		startTime = Time.time;
		mfElapsedTime = 0;
	}

	//Fade Out
	void UpdateFadeOut()
	{
		// SmoothStep gets mfMax and mfMin in reverse order, so alpha runs from 1 down to 0 as t
		// goes from 0 to 1.
		float t = (Time.time - startTime) / mfDuration;
		mfElapsedTime += Time.deltaTime;
		if (mfDuration > mfElapsedTime) {
			if(isSprite)
			sprite.color = new Color(1, 1, 1, Mathf.SmoothStep(mfMax, mfMin, t));
			else
				text.color = new Color(1, 1, 1, Mathf.SmoothStep(mfMax, mfMin, t));
		} else {
			isStart = false;
			// Deactivating the object stops Update; the fade runs again only after the object is
			// re-enabled and StartFadeOut is called.
			gameObject.SetActive(false);
		}
	}


}
#endregion
