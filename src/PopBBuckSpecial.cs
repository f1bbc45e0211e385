/*
 * Special-mode variant of the bbuck popup, with the same count pricing, auto-confirm and end-game
 * event as the plain one. The display and the money movement depend on the mode stored in
 * DataManager.arrayChar for the current play level. SetText may blank the amount or show the win
 * and loss record instead. UpdateMoney moves money for only two pairings of mode and turn, and
 * otherwise just refreshes the panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopBBuckSpecial : BasePop
{
    public GameObject[] objTitle;
    public Text txtSubtitle;
    public Text txtMoney;
    public Text txtMoneyKor;

    private long earnMoney = 0;

    public void SetInfo(bool relay, int count)
    {
        earnMoney = 0;

        if (count == 3)
        {
            // The current player's score is fixed at 21 before the end-game event is queued for
            // the confirm.
            PlayManager.Instance.GetPlayer().totalScore = 21;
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

            // Auto mode confirms after half a second, except on a third bbuck, which waits for a
            // tap.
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
        // Money moves only when a count below 3 is confirmed. After that, eventLeft is reset
        // because counts 1 and 2 never set it themselves.
        if (eventLeft != ClickEvent.o_END_GAME_BBUCK) UpdateMoney();
        eventLeft = ClickEvent.f_BBUCK_OK_USER;
    }

    void SetText(int _idx)
    {
        foreach (GameObject _go in objTitle) _go.SetActive(false);
        if (_idx == 1) objTitle[0].SetActive(true);
        else if (_idx == 2) objTitle[1].SetActive(true);
        else if (_idx == 3) objTitle[2].SetActive(true);

        // Each early return skips the generic amount texts below. Barbarian on the AI's turn, and
        // stupid or any unlisted mode on the user's turn, fall through to them.
        switch (DataManager.arrayChar[DataManager.curPlayLevel])
        {
            case enumSpecial.spirit:
                txtSubtitle.text = "[게임 끝]";
                // Shows the stored win and loss counts separated by a space, e.g. "2 1", in place
                // of an amount.
                txtMoney.text = DataManager.countSpecialWin + " " + DataManager.countSpecialLose;
                txtMoneyKor.text = string.Empty;
                return;

            case enumSpecial.barbarian:
                if (PlayManager.Instance.IsUserTurn)
                {
                    txtSubtitle.text = "[게임 끝]";
                    txtMoney.text = string.Empty;
                    txtMoneyKor.text = string.Empty;
                    return;
                }
                break;

            case enumSpecial.stupid:
            // Every mode not listed above shares this branch, so those modes also blank the amount
            // on the AI's turn.
            default:
                if(!PlayManager.Instance.IsUserTurn)
                {
                    txtSubtitle.text = "[게임 끝]";
                    txtMoney.text = string.Empty;
                    txtMoneyKor.text = string.Empty;
                    return;
                }
                break;
        }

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
                txtSubtitle.text = "[획득]";
                txtMoney.text = "+" + S.GetNumberString(earnMoney);
                txtMoneyKor.text = "+" + U.GetStringNumber(earnMoney);
            }
            else
            {
                txtSubtitle.text = "[손실]";
                txtMoney.text = "-" + S.GetNumberString(earnMoney);
                txtMoneyKor.text = "-" + U.GetStringNumber(earnMoney);
            }
        }
    }

    /// <summary>
    /// The stage's mode decides the transfer. Both info panels refresh even when nothing moves, as
    /// in spirit mode or on an AI turn in stupid mode.
    /// </summary>
    void UpdateMoney()
    {
        // 없을리 없다.
        if (DataManager.arrayChar[DataManager.curPlayLevel] == enumSpecial.total)
            return;

        // In barbarian mode, an AI bbuck charges the user, which matches the minus amount SetText
        // shows on that turn.
        if (DataManager.arrayChar[DataManager.curPlayLevel] == enumSpecial.barbarian
            && !PlayManager.Instance.IsUserTurn)
        {
            // 손실처리
            DataManager.Instance.AddAIMoney(earnMoney);
            DataManager.Instance.ReduceUserMoney(earnMoney);
        }
        // In stupid mode, the user is paid on the user's turn without any reduction of the AI's
        // money.
        if (DataManager.arrayChar[DataManager.curPlayLevel] == enumSpecial.stupid
            && PlayManager.Instance.IsUserTurn)
        {
            DataManager.Instance.AddUserMoney(earnMoney);
        }

        PlayManager.Instance.userInfo.UpdateMoney();
        PlayManager.Instance.enemyInfo.UpdateMoney();
    }
}
