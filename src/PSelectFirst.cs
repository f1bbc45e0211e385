/*
 * Offers two cards for the current player to pick. SetInfo stores their indices and sprites, then
 * either lets the user tap them or, on the computer's turn, locks both and picks after 0.3
 * seconds. Either pick adds that card index to the current player's get list before forwarding the
 * popup's matching event to PopupManager.
 */
using UnityEngine;

public class PSelectFirst : BasePop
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

        // cards must hold at least two objects, each with a SpriteRenderer and a BtnCommon, or
        // these lines throw.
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
        // Any value ChooseCard returns other than idxLeft falls to SelectRight.
        if (PlayManager.Instance.GetPlayer().ChooseCard(idxLeft, idxRight) == idxLeft) SelectLeft();
        else SelectRight();
    }
}
