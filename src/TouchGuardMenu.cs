/*
 * Takes mouse events; a completed click sends MoveToOutside to the parent object.
 */
using UnityEngine;

public class TouchGuardMenu : MonoBehaviour 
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
    }

    void OnMouseUpAsButton()
    {
        transform.parent.SendMessage("MoveToOutside");
    }
}
