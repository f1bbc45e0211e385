/*
 * Shows the four cards of one month, filled from sprite (month-1)*4 in array order; for example,
 * month 1 gives sprites 0 to 3. Each button closes the popup, then passes its configured
 * ClickEvent to PopupManager.
 */
using UnityEngine;

public class PChongtongGround : BasePop {

	public GameObject[] cards;

	public override void SelectLeft()
	{
        base.SelectLeft();

        PopupManager.Instance.SetEvent(eventLeft);
    }

	public override void SelectRight()
	{
        base.SelectRight();

        PopupManager.Instance.SetEvent(eventRight);
    }

	public void SetInfo(int _month)
	{
		int nFront = (_month - 1) * 4;

		int nIndex = 0;
		foreach(GameObject item in cards)
		{
			item.GetComponent<SpriteRenderer>().sprite = PlayManager.Instance.GetCardSprite(nFront + nIndex);
			nIndex++;
		}
	}
}
