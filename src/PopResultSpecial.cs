/*
 * Result popup for special levels. PopupManager.ShowResult calls SetInfo before activating it;
 * SetInfo settles money and the win and loss counters, picks the win or lose clip, fills the texts
 * by the level's character and chooses buttons and mark. InitEnable starts the clip, and the mark
 * appears 0.7 seconds after SetButton. Left continues through j_RESULT_OK and right returns to the
 * title through w_GO_TITLE, each after stopping the music and followed by ADInfo.Show.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class PopResultSpecial : BasePop
{
    public GameObject btnContinue;
    public GameObject btnExit;
    public GameObject btnBankruptExit;

    [Header("Marks for Result")]
    public GameObject[] objMarks;
    /// <summary>
    /// Chosen by SetButton and read by the delayed ShowMark: 0 for a win, 2 for a loss, 3 for
    /// bankruptcy, so objMarks needs at least four entries.
    /// </summary>
    private int idxMark;

    //Detail Popup
    [Header("Deatil Popup")]
    public GameObject objDetail;

    [Header("AudioClip For Result")]
    public AudioClip audioWin;
    public AudioClip audioLose;

    //Text
    public Text txtMoneyKind;
    public Text txtScore;
    public Text txtMultiple;
    public Text txtMoney;
    public Text txtMoneyKr;

    /// <summary>
    /// Cleared at the start of each SetInfo and set only when a barbarian-level loss makes
    /// ReduceUserMoney return 0.
    /// </summary>
    bool isBankruptUser = false;

    /// <summary>
    /// SetInfo replaces this with one of the special results before SetButton switches on it.
    /// </summary>
    enumGameResult result = enumGameResult.win;

    public override void SelectLeft()
    {
        base.SelectLeft();

        LeftAction();
        ADInfo.Instance.Show();
    }

    public override void SelectRight()
    {
        base.SelectRight();

        RightAction();
        ADInfo.Instance.Show();
    }

    public void SelectDetail()
    {
        objDetail.SetActive(true);
    }

    public void LeftAction()
    {
        StopBGM();
        // PopupManager handles this by clearing countMilgi, saving and restarting the game.
        PopupManager.Instance.SetEvent(ClickEvent.j_RESULT_OK);
    }

    public void RightAction()
    {
        StopBGM();
        // PopupManager handles this by clearing countMilgi, saving and loading the Main scene.
        PopupManager.Instance.SetEvent(ClickEvent.w_GO_TITLE);
    }

    public override void InitEnable()
    {
        base.InitEnable();

        StartBGM();
    }

    public void SetBGM(bool isWin)
    {
        // Requires an AudioSource on this object; only the clip is swapped here, and playback
        // waits for StartBGM.
        GetComponent<AudioSource>().clip = isWin ? audioWin : audioLose;
    }

    public void StartBGM()
    {
        // With sound off the clip is set but never started; StopBGM still calls Stop regardless.
        if (!DataManager.mbSound) return;

        this.GetComponent<AudioSource>().Play();
    }

    public void StopBGM()
    {
        this.GetComponent<AudioSource>().Stop();
    }

    public void SetInfo(int score, int multiple, int goCnt, long money)
    {
        // Reset on every call so a bankruptcy from an earlier result does not carry into this one.
        isBankruptUser = false;

        if (PlayManager.Instance.IsUserWin)
        {            
            DataManager.countSpecialWin++;

            SetBGM(true);

            // A win raises the user's money by the full amount and adds to the consecutive-win
            // count.
            DataManager.Instance.AddUserMoney(money);
            result = enumGameResult.specialWin;

            PlayManager.Instance.user.winRowCount++; //연승            

            SetWinText(score, multiple, goCnt, money);
        }
        else
        {
            // countMilgi is cleared on a loss only; a win leaves it as it was.
            PlayManager.Instance.countMilgi = 0;

            DataManager.countSpecialLose++;
            result = enumGameResult.specialLose;            

            //바바리안 특수, 패를 했는데 금액이 모자라면 파산
            long wealthBefore = DataManager.mlUserWealth;
            long wealthAfter = 0;

            SetBGM(false);

            // Only the barbarian character takes money on a loss; spirit and stupid losses move no
            // money here.
            if (DataManager.arrayChar[DataManager.curPlayLevel] == enumSpecial.barbarian)
            {
                wealthAfter = DataManager.Instance.ReduceUserMoney(money);

                // Example: holding 500 before an 800 loss, a return of 0 marks bankruptcy, and the
                // lose text then shows 500, the amount held, instead of 800.
                if(wealthAfter == 0)
                {
                    isBankruptUser = true;
                    DataManager.mainPopType = enumMainPopType.bankrupt;
                    result = enumGameResult.specialBankrupt;
                }
                else
                {
                    result = enumGameResult.specialLose;
                }
            }

            PlayManager.Instance.user.winRowCount = 0;
            SetLoseText(score, multiple, goCnt, isBankruptUser ? wealthBefore : money);
        }

        // SetButton reads result, so it must follow the branches above; countNagari is cleared for
        // every result.
        SetButton();
        //밀기 회수 초기화
        PlayManager.Instance.countNagari = 0;

        // Runs after the counters and money above are updated.
        DataManager.Instance.ProcessSpecialWinLose();
    }

    /// <summary>
    /// Uses the winner's numbers as (totalScore + goCount) * currentMultiple; e.g. 7 points with 2
    /// go at x2 gives 18.
    /// </summary>
    string GetScoreText()
    {
        StringBuilder sb = new StringBuilder();
        int score = 0;
        sb.Append("총점 ");

        if (PlayManager.Instance.IsUserWin)
        {
            score = (PlayManager.Instance.user.totalScore + PlayManager.Instance.user.goCount) * PlayManager.Instance.user.currentMultiple;
        }
        else
        {
            score = (PlayManager.Instance.enemy.totalScore + PlayManager.Instance.enemy.goCount) * PlayManager.Instance.enemy.currentMultiple;
        }

        sb.Append(score + "점");

        return sb.ToString();
    }

    void SetWinText(int score, int multiple, int goCnt, long _money)
    {
        // The shown score adds the go count, e.g. 5 points and 1 go show 6.
        txtScore.text = (score + goCnt) + "점";
        txtMultiple.text = "x" + multiple + "배";

        // There is no default case, so a character not listed keeps whatever money texts the
        // previous result left.
        switch (DataManager.arrayChar[DataManager.curPlayLevel])
        {
            case enumSpecial.barbarian:
                txtMoneyKind.text = "손실금액";
                txtMoney.text = "- 0냥";
                txtMoneyKr.text = "- 0냥";
                txtMoneyKr.gameObject.SetActive(true);
                break;
            case enumSpecial.spirit:
                txtMoneyKind.text = "전적";
                txtMoney.text = DataManager.countSpecialWin + "승 " + DataManager.countSpecialLose + "패";                    
                txtMoneyKr.gameObject.SetActive(false);
                break;
            case enumSpecial.stupid:
                txtMoneyKind.text = "획득금액";
                // This case does not touch txtMoneyKr's active state, so it stays as the last
                // result set it.
                txtMoney.text = "+ " + S.GetNumberString(_money);
                txtMoneyKr.text = "+ " + U.GetStringNumber(_money);
                break;
        }     
    }

    /// <summary>
    /// Writes the general loss texts first, then overrides them per character; a stupid-level loss
    /// displays a gain of zero.
    /// </summary>
    void SetLoseText(int score, int multiple, int goCnt, long _money)
    {
        txtMoneyKind.text = "손실금액";
        txtScore.text = (score + goCnt) + "점";
        txtMultiple.text = "x" + multiple + "배";

        txtMoney.text = "-" + S.GetNumberString(_money);
        txtMoneyKr.text = "-" + U.GetStringNumber(_money);

        txtScore.text = (score + goCnt) + "점";
        txtMultiple.text = "x" + multiple + "배";

        switch (DataManager.arrayChar[DataManager.curPlayLevel])
        {
            case enumSpecial.barbarian:
                txtMoneyKind.text = "손실금액";
                txtMoney.text = "-" + S.GetNumberString(_money);
                txtMoneyKr.text = "-" + U.GetStringNumber(_money);
                txtMoneyKr.gameObject.SetActive(true);
                break;
            case enumSpecial.spirit:
                txtMoneyKind.text = "전적";
                txtMoney.text = DataManager.countSpecialWin + "승 " + DataManager.countSpecialLose + "패";
                txtMoneyKr.gameObject.SetActive(false);
                break;
            case enumSpecial.stupid:
                txtMoneyKind.text = "획득금액";
                txtMoney.text = "+ 0냥";
                txtMoneyKr.text = "+ 0냥";
                break;
        }
    }

    void SetButton()
    {
        // Every mark and button is hidden first so only those picked for this result end up
        // visible.
        foreach(var go in objMarks)
        {
            go.SetActive(false);
        }

        btnContinue.SetActive(false);
        btnExit.SetActive(false);
        btnBankruptExit.SetActive(false);

        switch (result)
        {
            case enumGameResult.specialWin:
                idxMark = 0;
                // Once wins plus losses reach three, only btnBankruptExit shows; e.g. 2 wins plus
                // this loss make 3.
                if(DataManager.countSpecialWin + DataManager.countSpecialLose >= 3)
                {
                    btnBankruptExit.SetActive(true);
                }
                else
                {                    
                    btnContinue.SetActive(true);
                    btnExit.SetActive(true);
                }
                break;
            case enumGameResult.specialLose:
                idxMark = 2;
                if(DataManager.countSpecialWin + DataManager.countSpecialLose >= 3)
                {
                    btnBankruptExit.SetActive(true);
                }
                else
                {
                    btnContinue.SetActive(true);
                    btnExit.SetActive(true);
                }
                break;
            // Bankruptcy always shows btnBankruptExit alone, whatever the game count.
            case enumGameResult.specialBankrupt:
                idxMark = 3;
                btnBankruptExit.SetActive(true);
                break;
        }        

        // ShowMark runs 0.7 seconds later, showing objMarks[idxMark] with a sound and a 0.7-second
        // screen shake.
        Invoke("ShowMark", 0.7f);
    }

    void ShowMark()
    {
        objMarks[idxMark].SetActive(true);

        SoundManager.Instance.PlayEffect(enumEffect.mark);
        EffectManager.Instance.StartShake(0.7f);
    }
}
