/*
 * Shows a sign-in button for the platform's social service, visible and touchable only while the
 * local user is not authenticated. Start checks that state once. A tap shrinks the button,
 * restores it on release, plays a sound and starts authentication. The authentication callback
 * then hides or shows the button according to the result.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class BtnGoogle : MonoBehaviour
{
	#region Variables  
	//Zoom Variables		
	Vector3 scaleOrigin;
	Vector3 scaleZoom;
	public GameObject btnOn;
	bool isTouchable = true;
	#endregion
	#region Functions  
	// Awake is called when the script instance is being loaded.
	void Awake()
	{
		//Zoom을 위한 기본 크기 파악
		scaleOrigin = new Vector3(transform.localScale.x, transform.localScale.y);
		scaleZoom = new Vector3(transform.localScale.x * 0.9f, transform.localScale.y * 0.9f);
	}

	// Use this for initialization
	void Start()
	{
		CheckAuth();
	}

	void CheckAuth()
	{
		if (Social.localUser.authenticated) {
			TurnOff();

		} else {
			TurnOn();
		}

	}


	void StartAuth()
	{
		if (Social.localUser.authenticated) {
			TurnOff();
		} else {
			// The callback runs later, when sign-in finishes; until then the button stays shown
			// and touchable.
			Social.localUser.Authenticate((bool success) => {
				if (success) {
					TurnOff();

				} else {
					TurnOn();
				}

			});
		}
	}

	void OnMouseDown()
	{
		if (!isTouchable) return;
		this.transform.localScale = scaleZoom;
	}

	void OnMouseUp()
	{
		if (!isTouchable) return;
		SoundManager.Instance.PlayEffect(enumEffect.btn);
		this.transform.localScale = scaleOrigin;
		StartAuth();

	}

	void TurnOn()
	{
		//Button Appearance
		btnOn.SetActive(true);
		isTouchable = true;

	}

	void TurnOff()
	{
		//Button Appearance
		btnOn.SetActive(false);
		// Once the button is turned off, taps are ignored, so authentication cannot be started
		// again from this button.
		isTouchable = false;

	}
}
#endregion
