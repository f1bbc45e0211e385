/*
 * Generic sprite button that shrinks to 90% while pressed. On a completed click it plays the
 * button sound and calls the method named by strAction on its parent object.
 */
using UnityEngine;

public class BtnBasic : MonoBehaviour
{
    public string strAction = null;
    Vector3 scaleOrigin;
    Vector3 scaleZoom;
    // Use this for initialization
    void Awake()
    {
        scaleOrigin = new Vector3(this.transform.localScale.x , this.transform.localScale.y);
        scaleZoom = new Vector3(this.transform.localScale.x * 0.9f, this.transform.localScale.y * 0.9f);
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
        // The parent must have a method with exactly this name. SendMessage with default options
        // logs an error when nothing receives it.
        this.transform.parent.SendMessage(strAction);
    }
}
