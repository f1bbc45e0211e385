/*
 * Press-and-release button that shrinks to 90% while held and, on a completed click, sends the
 * method name in strBtnAction to its parent via SendMessage. When isTouchable is false, all three
 * mouse handlers return without changing the scale.
 */
using UnityEngine;

public class BtnCommon : MonoBehaviour {

    private Vector3 scaleOrigin;
    private Vector3 scaleZoom;

    public string strBtnAction;

    public bool isTouchable = true;

	void Awake()
	{
		scaleOrigin = this.transform.localScale;
		scaleZoom = this.transform.localScale * 0.9f;
	}

	void OnMouseDown()
	{
        if (!isTouchable)
        {
            return;
        }
        this.transform.localScale = scaleZoom;
	}

	void OnMouseUp()
	{
        if (!isTouchable)
        {
            return;
        }
        this.transform.localScale = scaleOrigin;
	}

	void OnMouseUpAsButton()
	{
        if (!isTouchable)
        {
            return;
        }
        this.transform.localScale = scaleOrigin;
        // With default SendMessage options, Unity logs an error if no component on the parent has
        // a method by that name.
        this.transform.parent.gameObject.SendMessage(strBtnAction);
	}

	public void SetTouchable(bool _val)
	{
		isTouchable = _val;
	}
}
