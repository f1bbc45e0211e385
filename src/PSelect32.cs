/*
 * Popup whose two choices run the base selection and then forward the popup's own left or right
 * event to PopupManager.
 */
using UnityEngine;

public class PSelect32 : BasePop
{
    public override void SelectLeft()
    {
        base.SelectLeft();
        PopupManager.Instance.SetEvent(this.eventLeft);

    }

    public override void SelectRight()
    {
        base.SelectRight();
        PopupManager.Instance.SetEvent(this.eventRight);
    }
}
