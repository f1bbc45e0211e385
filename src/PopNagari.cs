/*
 * Shows the next round's multiplier from U.GetPower(2, countNagari) and forwards the confirm
 * event.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopNagari : BasePop
{
    public Text txtMoney;

    override public void InitEnable()
    {
        txtMoney.text = "다음 판 " + U.GetPower(2, PlayManager.Instance.countNagari) + "배";
    }

    override public void SelectLeft()
    {
        base.SelectLeft();
        PopupManager.Instance.SetEvent(eventLeft);
    }
}
