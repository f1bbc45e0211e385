/*
 * Hidden sprite button that shrinks while pressed and, on a completed click, restarts the game
 * through PlayManager.
 */
using UnityEngine;

public class BtnEasterEgg2 : MonoBehaviour
{
    Vector3 scaleOrigin;
    Vector3 scaleZoom;
    // Use this for initialization
    void Awake()
    {
        scaleOrigin = new Vector3(this.transform.localScale.x, this.transform.localScale.y);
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
        // Unlike the other buttons, this plays no click sound.
        PlayManager.Instance.ReStartGame();
    }
}
