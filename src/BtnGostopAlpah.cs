/*
 * Shrinks to 90% while pressed and tells the parent to call SetAlphaColor on press and
 * SetDefaultColor on release. A release over the button fires both OnMouseUp and
 * OnMouseUpAsButton, so the parent then receives SetDefaultColor twice.
 */
using UnityEngine;

public class BtnGostopAlpah : MonoBehaviour {

    private Vector3 scaleOrigin;
    private Vector3 scaleZoom;

	void Awake()
	{
		scaleOrigin = this.transform.localScale;
		scaleZoom = this.transform.localScale * 0.9f;
	}

	void OnMouseDown()
	{
		this.transform.localScale = scaleZoom;
        this.transform.parent.gameObject.SendMessage("SetAlphaColor");
	}

	void OnMouseUp()
	{
		this.transform.localScale = scaleOrigin;
        this.transform.parent.gameObject.SendMessage("SetDefaultColor");
	}

	void OnMouseUpAsButton()
	{
		this.transform.localScale = scaleOrigin;
        this.transform.parent.gameObject.SendMessage("SetDefaultColor");
	}
}
