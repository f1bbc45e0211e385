/*
 * Popup showing the four cards of one month. Either button closes it and then hands that button's
 * ClickEvent to PopupManager. SetInfo maps month m to sprites starting at (m-1)*4, so month 3
 * shows sprites 8, 9, 10 and 11.
 */
using UnityEngine;

public class PChongtong : BasePop {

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
