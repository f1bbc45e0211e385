using UnityEngine;
using System.Collections;

public class BackControlGame : MonoBehaviour
{

	#region Variables  

	//Zoom Variables	
	float tickTime = 1.2f;

	Vector3 SCALE_ZOOM;

	//FadeIn Variables
	float mfDuration = 0.5f;
	float mfElapsedTime;
	float mfMin;
	float mfMax = 1f;
	bool isStart;
	SpriteRenderer sprite;
	float startTime = 0;
	public GameObject objGround;
	public GameObject objUI;
	public Sprite[] bgSprite;
	bool inZoom = false;

	#endregion
	#region Functions  
	// Awake is called when the script instance is being loaded.
	void Awake()
	{
		//FadeIn을 위한 SpriteRenderer
		sprite = objUI.GetComponent<SpriteRenderer>();
	}

	void Start()
	{
		// Fades the UI sprite in, from alpha 0 to 1, over 0.5 seconds.
		StartFadeIn();



	}

	// Update is called every frame, if the MonoBehaviour is enabled.
	void Update()
	{
		if (!isStart) {
			return;
		}
		UpdateFadeIn();
	}

	public void StartFadeIn()
	{
		isStart = true;
		startTime = Time.time;
		mfElapsedTime = 0;
	}

	//Fade In
	void UpdateFadeIn()
	{
		// t drives the curve, and the summed deltaTime decides when to stop. Both measure the same
		// span from StartFadeIn.
		float t = (Time.time - startTime) / mfDuration;
		mfElapsedTime += Time.deltaTime;
		if (mfDuration > mfElapsedTime) {
			sprite.color = new Color(1, 1, 1, Mathf.SmoothStep(mfMin, mfMax, t));
		} else {
			isStart = false;
			// Ends at full alpha, since the last curve step may fall short of 1.
			sprite.color = new Color(1, 1, 1, 1f);
		}
	}

	//Zoom Out
	void StartZoomOut(float _scale)
	{
		SCALE_ZOOM = new Vector3(_scale, _scale, transform.localScale.z);
		StartCoroutine(UpdateZoom());
	}

	IEnumerator UpdateZoom()
	{
		inZoom = true;
		do {
			// Vector3.Lerp clamps t to 1, so with tickTime 1.2 the scale reaches the target on the
			// first pass.
			objUI.transform.localScale = Vector3.Lerp(objUI.transform.localScale, SCALE_ZOOM, tickTime);
			if (objUI.transform.localScale.x >= SCALE_ZOOM.x - 0.02f) {
				objUI.transform.localScale = SCALE_ZOOM;
				inZoom = false;
			}

			yield return new WaitForSeconds(0);
		}
		while (inZoom);

		yield return new WaitForSeconds(0.2f);
	}
}
#endregion
