/*
 * Skill button that shrinks to 90% while held. On a completed click it plays the button sound and
 * sends strBtnAction to the parent with itemType as the argument, so the receiving method must
 * take an enumItem.
 */
using UnityEngine;

public class BtnSkill : MonoBehaviour {

    private Vector3 scaleOrigin;
    private Vector3 scaleZoom;

    public string strBtnAction;

    public enumItem itemType;

	void Awake()
	{
		scaleOrigin = this.transform.localScale;
		scaleZoom = this.transform.localScale * 0.9f;
	}

	void OnMouseDown()
	{
		this.transform.localScale = scaleZoom;
	}

	void OnMouseUp()
	{
		this.transform.localScale = scaleOrigin;
	}

	void OnMouseUpAsButton()
	{
        SoundManager.Instance.PlayEffect(enumEffect.btn);
		this.transform.localScale = scaleOrigin;
        this.transform.parent.gameObject.SendMessage(strBtnAction, itemType);
	}
}
