/*
 * Takes mouse events on its object; only mouse-up acts, logging originNumber.
 */
using UnityEngine;

public class TouchGuard : MonoBehaviour 
{
    public int originNumber;
    void OnMouseDown()
    {

    }

    void OnMouseDrag()
    {
    }

    void OnMouseUp()
    {
        Debug.Log("TouchGuard is Touched ( " + originNumber + " )");
    }

    void OnMouseUpAsButton()
    {
    }
}
