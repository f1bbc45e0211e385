/*
 * Month popup like PChongtong, with four sprites from (month-1)*4 and each button closing it and
 * forwarding its ClickEvent. It also has ComputeGoStop, which makes a random go-or-stop choice
 * without any button.
 */
using UnityEngine;

public class PChongtongOther : BasePop {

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

    void ComputeGoStop()
	{
        // Range(0, 10) yields 0 to 9. The five even results choose go and the five odd ones choose
        // stop, an even chance each.
        int nValue = Random.Range(0, 10);
        if (nValue % 2 == 0)
        {
            // 고
            PopupManager.Instance.SetEvent(ClickEvent.c_CHONGTONG_GO);
            // Both branches hide the popup after sending the event.
            this.gameObject.SetActive(false);
        }
        else
        {
            // 스톱
            PopupManager.Instance.SetEvent(ClickEvent.c_CHONGTONG_STOP);
            this.gameObject.SetActive(false);
        }
	}
}
