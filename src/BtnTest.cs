/*
 * Test button that queues a numbered toast message on the StaticToast of objTarget and starts
 * showing it on each completed click. It also scales to 90% while pressed.
 */
using UnityEngine;

public class BtnTest : MonoBehaviour
{
    public GameObject objTarget;
    StaticToast scriptToast;
    Vector3 scaleOrigin;
    Vector3 scaleZoom;
    int messageCount = 0;
    // Use this for initialization
    void Awake()
    {
        scaleOrigin = new Vector3(this.transform.localScale.x, this.transform.localScale.y);
        scaleZoom = new Vector3(this.transform.localScale.x * 0.9f, this.transform.localScale.y * 0.9f);
        // objTarget must carry a StaticToast; it is fetched once here.
        scriptToast = objTarget.GetComponent<StaticToast>();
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
        // The counter rises before the message is built, so the first message is numbered 1.
        messageCount++;
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        scriptToast.AddMessage("Toast Message Number " + messageCount);
        scriptToast.StartShow();
    }
}
