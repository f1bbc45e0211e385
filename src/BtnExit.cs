/*
 * Press-style button that shrinks to 90% while held and restores its scale on release; a completed
 * click plays the button sound and calls ADInfo.Instance.Show().
 */
using UnityEngine;

public class BtnExit : MonoBehaviour 
{
    public GameObject objPopPenalty;

    Vector3 scaleOrigin;
    Vector3 scaleZoom;

    void Awake()
    {
        // Only x and y are copied, so z is 0 in both stored scales and every press or release sets
        // localScale.z to 0.
        scaleOrigin = new Vector3(transform.localScale.x, transform.localScale.y);
        scaleZoom = new Vector3(transform.localScale.x * 0.9f, transform.localScale.y * 0.9f);
    }

    void OnMouseDown()
    {
        transform.localScale = scaleZoom;
    }

    void OnMouseUp()
    {
        transform.localScale = scaleOrigin;
    }

    void OnMouseUpAsButton()
    {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        transform.localScale = scaleOrigin;

        ADInfo.Instance.Show();
    }
}
