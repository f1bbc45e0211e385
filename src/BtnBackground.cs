using UnityEngine;
using UnityEngine.UI;

public class BtnBackground : MonoBehaviour
{
	#region Variables  
	//Zoom Variables		
	Vector3 scaleOrigin;
	Vector3 scaleZoom;
	#endregion
	#region Functions  
	// Awake is called when the script instance is being loaded.
	void Awake()
	{
		//Zoom을 위한 기본 크기 파악
		scaleOrigin = new Vector3(transform.localScale.x, transform.localScale.y);
		// Pressing shrinks the button to 90%. The two-argument constructor sets z to 0 in both
		// scales.
		scaleZoom = new Vector3(transform.localScale.x * 0.9f, transform.localScale.y * 0.9f);
	}

	void OnMouseDown()
	{
		this.transform.localScale = scaleZoom;
	}

	void OnMouseUp()
	{
		SoundManager.Instance.PlayEffect(enumEffect.btn);
		this.transform.localScale = scaleOrigin;
	}
}
#endregion
