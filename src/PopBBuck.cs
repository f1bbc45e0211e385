/*
 * Shows the bbuck popup and settles its money. SetInfo prices the bbuck from the stage money and
 * the count, fills the title and the signed amount, and picks the confirm event. SelectLeft runs
 * from a tap or from the auto-mode timer; it raises that event and moves the money between user
 * and AI according to whose turn it is. earnMoney is the state SetInfo leaves for SelectLeft, so
 * SetInfo has to run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopBBuck : BasePop
{
    public GameObject[] objTitle;
    public Text txtSubtitle;
    public Text txtMoney;
    public Text txtMoneyKor;

    private long earnMoney = 0;

    /// <summary>
    /// A count other than 1, 2 or 3 leaves earnMoney at 0 and the texts unchanged. With stage money
    /// 100, a third bbuck gives 100 * 21 = 2100.
    /// </summary>
    public void SetInfo(bool relay, int count)
    {
        earnMoney = 0;

        if (count == 3)
        {
            // The current player's score is fixed at 21 before the end-game event is queued for
            // the confirm.
            PlayManager.Instance.GetPlayer().totalScore = 21; //3뻑점수계산
            earnMoney = DataManager.mlStageMoney * 21L;
            SetText(3);
            eventLeft = ClickEvent.o_END_GAME_BBUCK;
        }
        else
        {
            if (count == 2)
            {
                earnMoney = DataManager.mlStageMoney * (D.FIRST_BBUCK_SCORE * 2);
                SetText(2);
            }
            if (count == 1)
            {
                earnMoney = DataManager.mlStageMoney * D.FIRST_BBUCK_SCORE;
                SetText(1);
            }

            // Auto mode confirms after half a second. A third bbuck is handled outside this
            // branch, so even in auto mode it waits for a tap.
            if (PlayManager.Instance.isAutoMode)
            {
                Invoke("SelectLeft", 0.5f);
            }
        }
    }

    override public void SelectLeft()
    {
        base.SelectLeft();
        PopupManager.Instance.SetEvent(eventLeft);
        // Money moves only on confirm, not when the popup is filled in; the result popup settles a third bbuck.
        if (eventLeft != ClickEvent.o_END_GAME_BBUCK) UpdateMoney();
        // SetInfo sets eventLeft only for a third bbuck, so counts 1 and 2 rely on this reset to
        // avoid raising the end-game event again.
        eventLeft = ClickEvent.f_BBUCK_OK_USER;
    }

    /// <summary>
    /// _idx 1, 2 and 3 select objTitle[0], [1] and [2], so objTitle needs at least three entries.
    /// The amount gets a plus sign on the user's turn and a minus sign otherwise.
    /// </summary>
    void SetText(int _idx)
    {
        foreach (GameObject _go in objTitle) _go.SetActive(false);
        if (_idx == 1) objTitle[0].SetActive(true);
        else if (_idx == 2) objTitle[1].SetActive(true);
        else if (_idx == 3) objTitle[2].SetActive(true);

        if (_idx == 3)
        {
            txtSubtitle.text = "게임 끝!";
            if (PlayManager.Instance.IsUserTurn)
            {
                txtMoney.text = "+" + S.GetNumberString(earnMoney);
                txtMoneyKor.text = "+" + U.GetStringNumber(earnMoney);
            }
            else
            {
                txtMoney.text = "-" + S.GetNumberString(earnMoney);
                txtMoneyKor.text = "-" + U.GetStringNumber(earnMoney);
            }
        }
        else
        {
            if (PlayManager.Instance.IsUserTurn)
            {
                txtSubtitle.text = "획득";
                txtMoney.text = "+" + S.GetNumberString(earnMoney);
                txtMoneyKor.text = "+" + U.GetStringNumber(earnMoney);
            }
            else
            {
                txtSubtitle.text = "손실";
                txtMoney.text = "-" + S.GetNumberString(earnMoney);
                txtMoneyKor.text = "-" + U.GetStringNumber(earnMoney);
            }
        }
    }

    /// <summary>
    /// The amount goes to whoever's turn it is and comes from the other side. Both info panels are
    /// refreshed afterwards so they show the new balances.
    /// </summary>
    void UpdateMoney()
    {
        if (PlayManager.Instance.IsUserTurn)
        {
            DataManager.Instance.AddUserMoney(earnMoney);
            DataManager.Instance.ReduceAIMoney(earnMoney);
        }
        else
        {
            DataManager.Instance.AddAIMoney(earnMoney);
            DataManager.Instance.ReduceUserMoney(earnMoney);
        }
        PlayManager.Instance.userInfo.UpdateMoney();
        PlayManager.Instance.enemyInfo.UpdateMoney();
    }
}
