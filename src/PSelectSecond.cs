/*
 * Same two-card pick as the first choice, opened by PopupManager.ShowSelectPopFlip. SetInfo
 * records both indices and shows their sprites, then enables tapping for the user or locks the
 * cards and lets AutoSelect decide 0.3 seconds later. The chosen index joins the current player's
 * get list, then the matching event goes to PopupManager.
 */
using UnityEngine;

public class PSelectSecond : BasePop
{
    private int idxLeft = -1;
    private int idxRight = -1;
    public GameObject[] cards;

    public override void SelectLeft()
    {
        base.SelectLeft();
        PlayManager.Instance.GetPlayer().AddToGetList(idxLeft);
        PopupManager.Instance.SetEvent(this.eventLeft);
        
    }

    public override void SelectRight()
    {
        base.SelectRight();
        PlayManager.Instance.GetPlayer().AddToGetList(idxRight);
        PopupManager.Instance.SetEvent(this.eventRight);        
    }

    public void SetInfo(int _idx1, int _idx2)
    {
        idxLeft = _idx1;
        idxRight = _idx2;


        // Needs two card objects carrying a SpriteRenderer and a BtnCommon; fewer entries throw
        // here.
        cards[0].GetComponent<SpriteRenderer>().sprite = PlayManager.Instance.GetCardSprite(idxLeft);
        cards[1].GetComponent<SpriteRenderer>().sprite = PlayManager.Instance.GetCardSprite(idxRight);

        if (!PlayManager.Instance.IsUserTurn)
        {
            cards[0].GetComponent<BtnCommon>().SetTouchable(false);
            cards[1].GetComponent<BtnCommon>().SetTouchable(false);
            Invoke("AutoSelect", 0.3f);
        }
        else
        {
            cards[0].GetComponent<BtnCommon>().SetTouchable(true);
            cards[1].GetComponent<BtnCommon>().SetTouchable(true);
        }
    }

    
    // The computer's pick of the two (its turn, Invoked from SetInfo).
    void AutoSelect()
    {
        // Ties or unexpected results go right, since only an exact match with idxLeft picks left.
        if (PlayManager.Instance.GetPlayer().ChooseCard(idxLeft, idxRight) == idxLeft) SelectLeft();
        else SelectRight();
    }
}
