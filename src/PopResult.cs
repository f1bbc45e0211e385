/*
 * Settles a finished round and drives the result screen. SetInfo moves the money between user and
 * AI, classifies the outcome as a win, a loss or a bankruptcy, and fills the texts. It also
 * updates the streak and best records, picks the buttons and saves. The left button then uses
 * result and tempMoneyForMilgi to undo that transfer and restart the round at a higher multiplier
 * (a push). The right button confirms or returns to the title. SetInfo must run before either
 * button so these fields belong to the current round.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PopResult : BasePop
{
    [Header("Button For Win")]
    public GameObject[] btnMilgi;
    public GameObject btnOk;
    [Header("Button For Lose")]
    public GameObject btnContinue;
    public GameObject btnExit;
    public GameObject btnBankruptExit;

    [Header("Marks for Result")]
    public GameObject[] objMarks;
    /// <summary>
    /// Index into objMarks that SetButton chooses and ShowMark reads after its delay.
    /// </summary>
    int idxMark;

    [Header("Deatil Popup")]
    public GameObject objDetail;

    [Header("AudioClip For Result")]
    public AudioClip audioWin;
    public AudioClip audioLose;

    /// <summary>
    /// Set by SetInfo and read by both buttons to choose their action.
    /// </summary>
    enumGameResult result = enumGameResult.win;

    public Text txtMoneyKind;
    public Text txtScore;
    public Text txtMultiple;
    public Text txtMoney;
    public Text txtMoneyKr;
    public Text txtKingBonus;

    /// <summary>
    /// These flags are reset at every SetInfo and read by IERecordToast to decide which record
    /// toasts to show.
    /// </summary>
    bool isBankruptOther = false;
    bool isBankruptUser = false;
    bool isBestScore = false;
    bool isBestMoney = false;

    // 밀기시 Add할 돈을 넣어둔다.
    long tempMoneyForMilgi = 0;

    #region[Button Event]
    override public void SelectLeft()
    {
        // There is no base call here. LeftAction hides the popup only on the paths that go ahead,
        // so a refused push leaves it open.
        LeftAction();
    }
    override public void SelectRight()
    {
        base.SelectRight();
        RightAction();
    }

    public void SelectDetail()
    {
        objDetail.SetActive(true);
    }

    public void SelectShare()
    {

    }
    #endregion

    override public void InitEnable()
    {
        base.InitEnable();
        StartBGM();
    }

    public void SetBGM(bool isWin)
    {
        // Only chooses the clip. StartBGM later plays whichever clip was set last, and only when
        // sound is on.
        GetComponent<AudioSource>().clip = isWin ? audioWin : audioLose;
    }

    public void StartBGM()
    {
        if (!DataManager.mbSound)
            return;

        GetComponent<AudioSource>().Play();
    }

    public void StopBGM()
    {
        GetComponent<AudioSource>().Stop();
    }

    public void LeftAction()
    {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        StopBGM();
        int power = 2;
        switch (result)
        {
            case enumGameResult.win:
                PlayManager.Instance.isForceMilgi = false;

                // Pushes while countMilgi is below D.COUNT_MILGI are free. From then on, each push
                // uses up one milgi item or is refused with a toast.
                if (D.COUNT_MILGI <= PlayManager.Instance.countMilgi)
                {
                    // 아이템이 있으면 소비하고
                    if (DataManager.Instance.GetItemCount(enumItem.milgi) > 0)
                    {
                        DataManager.Instance.ReduceItem(enumItem.milgi);
                    }
                    else
                    // 없으면 빠꾸.
                    {
                        UNative.Instance.ShowToastShort("기술이 부족하니 충전한 후에 사용하시구려~");
                        return;
                    }
                }

                gameObject.SetActive(false);

                // Reverses the payout SetInfo made for this win, so the round counts for nothing
                // before it restarts.
                DataManager.Instance.AddAIMoney(tempMoneyForMilgi);
                DataManager.Instance.ReduceUserMoney(tempMoneyForMilgi);
                ADInfo.Instance.Show();
                PlayManager.Instance.countMilgi++;
                // countMilgi rises by one per push, and the toast shows U.GetPower(2, countMilgi)
                // as the next round's multiplier.
                power = U.GetPower(2, PlayManager.Instance.countMilgi);
                UNative.Instance.ShowToastShort(power + "배 밀기!\n이번판 무효! 다음판 " + power + "배요!");
                PlayManager.Instance.ReStartGame();
                break;

            // A loss can be pushed only with an item and not twice in a row. isForceMilgi is
            // cleared by a win push and by the right button on a win or a loss.
            case enumGameResult.lose:
                // 연속으로 밀지는 못한다.
                if(PlayManager.Instance.isForceMilgi)
                {
                    UNative.Instance.ShowToastShort("연속으론 억지로 밀 수 없소이다!");
                    return;
                }

                // 밀기 권한 보유중이면
                if (DataManager.Instance.GetItemCount(enumItem.milgi) > 0)
                {
                    // 아이템 사용
                    DataManager.Instance.ReduceItem(enumItem.milgi);
                    // 강제 밀기 사용 true
                    PlayManager.Instance.isForceMilgi = true;
                    // 돈 넣기
                    DataManager.Instance.AddUserMoney(tempMoneyForMilgi);
                    DataManager.Instance.ReduceAIMoney(tempMoneyForMilgi);
                    // SetInfo reset countMilgi to 0 for this loss, so this increment starts the
                    // count again from 1.
                    PlayManager.Instance.countMilgi++;
                    power = U.GetPower(2, PlayManager.Instance.countMilgi);
                    UNative.Instance.ShowToastShort(power + "배 밀기! 이번판 무효! 다음판 " + power + "배요!");
                    gameObject.SetActive(false);
                    PlayManager.Instance.ReStartGame();
                    ADInfo.Instance.Show();
                }
                else
                {
                    UNative.Instance.ShowToastShort("기술이 부족하니 충전한 후에 사용하시구려~");
                }
                break;

                // 파산에서는 똑같이 돌아갑니다.
            case enumGameResult.enemyBankrupt:
                gameObject.SetActive(false);
                PopupManager.Instance.SetEvent(ClickEvent.w_GO_TITLE);
                break;

            case enumGameResult.userBankrupt:
                gameObject.SetActive(false);
                PopupManager.Instance.SetEvent(ClickEvent.w_GO_TITLE);
                break;

            // Any other result just confirms and shows the ad.
            default:
                gameObject.SetActive(false);
                PopupManager.Instance.SetEvent(ClickEvent.j_RESULT_OK);
                ADInfo.Instance.Show();
                break;
        }
    }

    /// <summary>
    /// Clears the forced-push lock on a win or a loss. A user bankruptcy returns to the title
    /// without the ad that an enemy bankruptcy shows.
    /// </summary>
    public void RightAction()
    {
        StopBGM();
        switch (result)
        {
            case enumGameResult.win:
                ADInfo.Instance.Show();
                PlayManager.Instance.isForceMilgi = false;
                PopupManager.Instance.SetEvent(ClickEvent.j_RESULT_OK);
                break;

            case enumGameResult.lose:
                ADInfo.Instance.Show();
                PlayManager.Instance.isForceMilgi = false;
                PopupManager.Instance.SetEvent(ClickEvent.j_RESULT_OK);
                break;
            case enumGameResult.enemyBankrupt:
                ADInfo.Instance.Show();
                PopupManager.Instance.SetEvent(ClickEvent.w_GO_TITLE);
                break;

            case enumGameResult.userBankrupt:
                PopupManager.Instance.SetEvent(ClickEvent.w_GO_TITLE);
                break;

            default:
                PopupManager.Instance.SetEvent(ClickEvent.j_RESULT_OK);
                break;
        }
    }

    public void SetInfo(int score, int multiple, int goCnt, long money)
    {
        isBankruptOther = false;
        isBankruptUser = false;
        isBestMoney = false;
        isBestScore = false;
        // 밀고 닫고 가는 경우
        // Stays zero on an opponent bankruptcy, so a restart after it moves no money.
        tempMoneyForMilgi = 0;

        txtKingBonus.text = string.Empty;

        if (PlayManager.Instance.IsUserWin)
        {
            // 유저가 승리한 경우
            result = enumGameResult.win;
            // A positive restart count multiplies the win, e.g. miRestartCount 2 turns 1000 into
            // 3000, and the bonus text shows 3.
            if (DataManager.miRestartCount > 0)
            {
                txtKingBonus.text = string.Format(GameText.strKingBonus, (DataManager.miRestartCount + 1));
                money *= (DataManager.miRestartCount + 1);
            }
            else
            {
                txtKingBonus.text = string.Empty;
            }

            // 상대 돈 얻어오기
            long _aiMoney = DataManager.mlAIMoney;

            SetBGM(true);
            // 상대 돈을 계속 차감시킨다.
            if (DataManager.Instance.ReduceAIMoney(money) == 0)
            {
                // 파산
                isBankruptOther = true;
                // A remaining balance of 0 marks the AI as bankrupt. The user then receives
                // _aiMoney, the AI's balance from before the reduction, rather than money.
                result = enumGameResult.enemyBankrupt;
                DataManager.Instance.ProcessEnemyBankrupt();
                isBestMoney = DataManager.Instance.AddUserMoney(_aiMoney);
            }
            else
            {
                // AddUserMoney's result marks a new best amount. Only this non-bankrupt path
                // stores money for a later push to reverse.
                isBestMoney = DataManager.Instance.AddUserMoney(money);
                result = enumGameResult.win;
                tempMoneyForMilgi = money;
            }

            // 연승 증가
            PlayManager.Instance.user.winRowCount = PlayManager.Instance.user.winRowCount + 1;
            // 랭킹 갱신 확인
            isBestScore = DataManager.Instance.SetResultScore((score + goCnt) * multiple);
            
            // The shown amount is what actually moved. The record score passed above is (score +
            // goCnt) * multiple, e.g. (7 + 2) * 2 = 18.
            SetWinText(score, multiple, goCnt, isBankruptOther ? _aiMoney : money);
        }
        else
        {
            // 져버린 경우
            PlayManager.Instance.countMilgi = 0;
            result = enumGameResult.lose;
            // A loss clears the push count, so the next win starts its push buttons from 0.
            // _userMoney is read before the reduction so a bankruptcy transfers and shows the
            // user's whole former balance.
            long _userMoney = DataManager.mlUserWealth;

            long _leftMoney = DataManager.Instance.ReduceUserMoney(money);

            SetBGM(false);
            if (_leftMoney == 0)
            {
                // 파산한 경우비
                isBankruptUser = true;
                result = enumGameResult.userBankrupt;
                // Records the bankruptcy in DataManager.mainPopType before the AI takes the user's
                // former balance.
                DataManager.mainPopType = enumMainPopType.bankrupt;
                DataManager.Instance.AddAIMoney(_userMoney);
                tempMoneyForMilgi = _userMoney;
            }
            else
            {
                // 그냥 지는 경우
                result = enumGameResult.lose;
                DataManager.Instance.AddAIMoney(money);
                // A forced push from LeftAction refunds this amount to the user and takes it back
                // from the AI.
                tempMoneyForMilgi = money;
            }

            // 승리숫자 초기화
            PlayManager.Instance.user.winRowCount = 0;

            SetLoseText(score, multiple, goCnt, isBankruptUser ? _userMoney : money);
        }

        // 버튼
        SetButton();

        // 나가리 횟수 초기화
        PlayManager.Instance.countNagari = 0;

        // Saves only after all of the round's money, streak, record and nagari changes have been
        // made.
        DataManager.Instance.Save();
    }

    string GetScoreText()
    {
        System.Text.StringBuilder _sb = new System.Text.StringBuilder();
        int total = 0;

        _sb.Append("총점 ");
        if (PlayManager.Instance.IsUserWin)
        {
            total = (PlayManager.Instance.user.totalScore + PlayManager.Instance.user.goCount) * PlayManager.Instance.user.currentMultiple;
        }
        else
        {
            total = (PlayManager.Instance.enemy.totalScore + PlayManager.Instance.enemy.goCount) * PlayManager.Instance.enemy.currentMultiple;
        }
        _sb.Append(total + "점");
        return _sb.ToString();
    }

    /// <summary>
    /// Score and multiple are shown separately, e.g. score 7, goCnt 2 and multiple 2 give "9점" and
    /// "x2배".
    /// </summary>
    void SetWinText(int score, int multiple, int goCnt, long _money)
    {
        txtMoneyKind.text = "획득금액";
        txtScore.text = (score + goCnt) + "점";
        txtMultiple.text = "x" + multiple + "배";
        txtMoney.text = "+" + S.GetNumberString(_money);
        txtMoneyKr.text = "+" + U.GetStringNumber(_money);
    }

    /// <summary>
    /// Same layout as SetWinText, with the loss label and a minus sign.
    /// </summary>
    void SetLoseText(int score, int multiple, int goCnt, long _money)
    {
        txtMoneyKind.text = "손실금액";
        txtScore.text = (score + goCnt) + "점";
        txtMultiple.text = "x" + multiple + "배";
        txtMoney.text = "-" + S.GetNumberString(_money);
        txtMoneyKr.text = "-" + U.GetStringNumber(_money);
    }

    /// <summary>
    /// Hides every button and mark, then shows only those for result. Marks 0 to 3 stand for win,
    /// enemy bankruptcy, loss and user bankruptcy.
    /// </summary>
    void SetButton()
    {
        // 마크 비활성화
        foreach (GameObject _go in objMarks)
        {
            _go.SetActive(false);
        }
        // 밀기버튼 비활성화
        foreach (GameObject _go in btnMilgi)
        {
            _go.SetActive(false);
        }
        btnContinue.SetActive(false);
        btnExit.SetActive(false);
        btnOk.SetActive(false);
        btnBankruptExit.SetActive(false);

        switch (result)
        {
            case enumGameResult.win:
                // The push button for the current push count appears only while countMilgi is
                // within 0 to D.COUNT_MILGI_ADD, so btnMilgi needs D.COUNT_MILGI_ADD + 1 entries.
                idxMark = 0;
                // 밀기 버튼
                if (PlayManager.Instance.countMilgi >= 0 && PlayManager.Instance.countMilgi <= D.COUNT_MILGI_ADD)
                    btnMilgi[PlayManager.Instance.countMilgi].SetActive(true);
                btnOk.SetActive(true);
                break;
            case enumGameResult.enemyBankrupt:
                idxMark = 1;
                btnBankruptExit.SetActive(true);
                break;
            case enumGameResult.lose:
                idxMark = 2;
                btnContinue.SetActive(true);
                btnExit.SetActive(true);
                break;
            case enumGameResult.userBankrupt:
                idxMark = 3;
                btnBankruptExit.SetActive(true);
                break;
        }

        // The mark, its sound and a 0.7 second shake arrive 0.7 seconds after the buttons.
        Invoke("ShowMark", 0.7f);
    }

    void ShowMark()
    {
        objMarks[idxMark].SetActive(true);
        SoundManager.Instance.PlayEffect(enumEffect.mark);
        EffectManager.Instance.StartShake(0.7f);
    }

    void ShowRecordToast()
    {
        StartCoroutine(IERecordToast());
    }

    /// <summary>
    /// Shows only the flagged toasts, one second apart, in the order bankruptcy, best score, best
    /// money.
    /// </summary>
    IEnumerator IERecordToast()
    {
        if (isBankruptOther)
        {
            EffectManager.Instance.SetUserToast("축하합니다! 상대가 ‘파산’ 했습니다!");
            yield return new WaitForSeconds(1f);
        }
        if (isBestScore)
        {
            EffectManager.Instance.SetUserToast("축하합니다! ‘획득점수’ 신기록!");
            yield return new WaitForSeconds(1f);
        }
        if (isBestMoney)
        {
            EffectManager.Instance.SetUserToast("축하합니다! ‘획득금액’ 신기록!");
            yield return new WaitForSeconds(1f);
        }
    }
}
