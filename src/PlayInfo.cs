/*
 * Fills one side's information panel in the match view, either the AI opponent or the player, as
 * chosen once by Init through the isEnemy flag. Each refresh reads live values from
 * PlayManager.Instance (its enemy or user player, plus the shared countMilgi) and the balances
 * held in DataManager. It writes them into the serialized Text fields and switches the marker
 * GameObjects on or off. Init must run before the other methods, because isEnemy decides which
 * player and which balance each one reads. UpdateMoney rewrites the balance and then calls
 * RefreshInfo, so a money change also redraws score, counters and set markers. The penalty markers
 * change only in Init and in their own Show and Hide pairs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class PlayInfo : MonoBehaviour
{
    /// <summary>
    /// Labels assigned in the Inspector. SetTextColor recolours all of them except txtGoShakeBbuck,
    /// and recolours txtStageMoney only on the enemy panel.
    /// </summary>
    public Text txtName;
    public Text txtScore;
    public Text txtGoShakeBbuck;
    public Text txtWinRow;
    public Text txtMoney;
    public Text txtMoneyKor;
    public Text txtStageMoney;

    /// <summary>
    /// objChar holds the SpriteRenderer for the portrait. The next four objects pair with the four
    /// count labels below. RefreshInfo shows each object, with its number, only while its count is
    /// above zero.
    /// </summary>
    public GameObject objChar;
    public GameObject objGo;
    public GameObject objShake;
    public GameObject objBBuck;
    public GameObject objMilgi;
    public Text txtGoCount;
    public Text txtShakeCount;
    public Text txtBBuckCount;
    public Text txtMilgiCount;

    /// <summary>
    /// Penalty markers. RefreshInfo never touches them; they change only through Init and the
    /// ShowXBak and HideXBak methods, so they stay as last set until one of those is called.
    /// </summary>
    public GameObject objGwangbak;
    public GameObject objMungbak;
    public GameObject objPibak;
    public GameObject objGobak;

    /// <summary>
    /// Warning markers that RefreshInfo copies from the player's IsHongdanAlert, IsChungdanAlert,
    /// IsChodanAlert and IsGodoriAlert flags on every call.
    /// </summary>
    public GameObject bisangHongdan;
    public GameObject bisangChungdan;
    public GameObject bisangChodan;
    public GameObject bisangGodori;

    /// <summary>
    /// Completed-set markers that RefreshInfo copies from the player's IsHongdan, IsChungdan,
    /// IsChodan and IsGodori flags, independently of the warning markers above.
    /// </summary>
    public GameObject objHongdan;
    public GameObject objChungdan;
    public GameObject objChodan;
    public GameObject objGodori;

    /// <summary>
    /// Set only by Init. Until Init runs it defaults to false, so every method would read the user
    /// player and the user's balance.
    /// </summary>
    bool isEnemy;

    /// <summary>
    /// _isEnemy is true for the AI side. Go, shake and bbuck markers, their counts, all penalty
    /// markers and both set-marker groups start hidden. Score starts at "0점" and the streak text
    /// starts empty, on both sides.
    /// </summary>
    public void Init(bool _isEnemy)
    {
        isEnemy = _isEnemy;

        objGo.SetActive(false);
        objShake.SetActive(false);
        objBBuck.SetActive(false);

        txtGoCount.text = string.Empty;
        txtShakeCount.text = string.Empty;
        txtBBuckCount.text = string.Empty;
        txtMilgiCount.text = string.Empty;
        
        objGwangbak.SetActive(false);
        objMungbak.SetActive(false);
        objPibak.SetActive(false);
        objGobak.SetActive(false);

        bisangHongdan.SetActive(false);
        bisangChungdan.SetActive(false);
        bisangChodan.SetActive(false);
        bisangGodori.SetActive(false);

        objHongdan.SetActive(false);
        objChungdan.SetActive(false);
        objChodan.SetActive(false);
        objGodori.SetActive(false);

        // The two sides differ only in where the portrait and balance come from. The score and
        // streak texts are reset the same way in both branches.
        if (isEnemy)
        {
            // Only the enemy portrait depends on the current level. The user branch takes a single
            // fixed sprite from PlayManager.
            SetChar();
            // Both labels show the same balance, passed once through S.GetNumberString and once
            // through U.GetStringNumber.
            txtMoney.text = S.GetNumberString(DataManager.mlAIMoney);
            txtMoneyKor.text = U.GetStringNumber(DataManager.mlAIMoney);

            txtScore.text = "0점";
            txtWinRow.text = string.Empty;   
        }
        else
        {
            objChar.GetComponent<SpriteRenderer>().sprite = PlayManager.Instance.GetSprUser();
            txtMoney.text = S.GetNumberString(DataManager.mlUserWealth);
            txtMoneyKor.text = U.GetStringNumber(DataManager.mlUserWealth);

            txtScore.text = "0점";
            txtWinRow.text = string.Empty;   
        }

        // Colours are applied last, after every text is filled, so the panel matches the current
        // background setting from its first frame.
        SetTextColor();
    }

    /// <summary>
    /// Picks one colour for the panel's labels: black when DataManager.miBackground equals 3, white
    /// for any other value. It can be called again on its own whenever the background setting
    /// changes.
    /// </summary>
    public void SetTextColor()
    {
        Color32 color;

        if (DataManager.miBackground == 3)
        {
            color = Color.black;
        }
        else
        {
            color = Color.white;
        }

        txtName.color = color;
        txtMoney.color = color;
        txtMoneyKor.color = color;

        txtScore.color = color;
        txtWinRow.color = color;

        // txtStageMoney is recoloured only on the enemy side, so on the user panel it keeps
        // whatever colour it already had.
        if (isEnemy)
        {    
            txtStageMoney.color = color;
        }
    }

    /// <summary>
    /// For a special level, the same special index chooses both the sprite and the name. Otherwise
    /// LEVEL_SHOW gives the displayed level number, and one is subtracted to index the sprites. For
    /// example, a LEVEL_SHOW value of 5 loads GetSprChar(4) and a name of "Lv 5. " plus arrayName
    /// at curPlayLevel. The name array is indexed by curPlayLevel, not by the displayed number.
    /// </summary>
    public void SetChar()
    {
        if (D.LEVEL_TYPE[DataManager.curPlayLevel] == enumType.special)
        {
            objChar.GetComponent<SpriteRenderer>().sprite
                 = PlayManager.Instance.GetSprSpecial(DataManager.Instance.GetCurrentSpecialIndex());
            txtName.text = GameText.specialName[DataManager.Instance.GetCurrentSpecialIndex()];
        }
        else
        {
            objChar.GetComponent<SpriteRenderer>().sprite 
                = PlayManager.Instance.GetSprChar(D.LEVEL_SHOW[DataManager.curPlayLevel] - 1);
            txtName.text = "Lv " + D.LEVEL_SHOW[DataManager.curPlayLevel] 
                + ". " + GameText.arrayName[DataManager.curPlayLevel];

            // Only the enemy in a level group below 4 is enlarged to 1.2 in x and y. In every
            // other case localScale is left untouched, so any scale set earlier remains.
            if (isEnemy && D.LEVEL_GROUP[DataManager.curPlayLevel] < 4)
            {
                objChar.transform.localScale = new Vector3(1.2f, 1.2f, 0.0f);
            }
        }
    }

    public void ShowDialog()
    {   
        if (!isEnemy)
        {
            return;
        }
    }

    public void HideDialog()
    {   
        if (!isEnemy)
        {
            return;
        }
    }

    /// <summary>
    /// Lays out the hand of the side that is taking its turn. The enemy always uses
    /// ArrangeCardsNoNext. The user layout depends on DataManager.mbHandSize, which chooses between
    /// ArrangeCardsNoNext and the alpha default arrangement.
    /// </summary>
    public void ShowTurnProcess()
    {
        if (isEnemy)
        {
            PlayManager.Instance.enemy.slotHand.ArrangeCardsNoNext();
        }
        else
        {
            if (DataManager.mbHandSize)
            {
                PlayManager.Instance.user.slotHand.ArrangeCardsNoNext();
            }
            else
            {
                PlayManager.Instance.user.slotHand.ArrangeForPlayUserAlphaDefault();
            }
        }
    }

    /// <summary>
    /// Counterpart of ShowTurnProcess, moving the hand into its waiting layout. The user side again
    /// branches on mbHandSize, so both methods must read the same setting for the layouts to pair
    /// up.
    /// </summary>
    public void HideTurnProcess()
    {
        if (isEnemy)
        {   
            PlayManager.Instance.enemy.slotHand.ArrangeForWaitEnemy();
        }
        else
        {
            if (DataManager.mbHandSize)
            {
                PlayManager.Instance.user.slotHand.ArrangeForWaitUser();
            }
            else
            {
                PlayManager.Instance.user.slotHand.ArrangeForWaitUserAlpha();
            }
        }
    }

    /// <summary>
    /// Rewrites both balance labels from DataManager for this side, then calls RefreshInfo, so
    /// every money update also redraws score, counters and set markers.
    /// </summary>
    public void UpdateMoney()
    {
        if (isEnemy)
        {
            txtMoney.text = S.GetNumberString(DataManager.mlAIMoney);
            txtMoneyKor.text = U.GetStringNumber(DataManager.mlAIMoney);

            RefreshInfo();
        }
        else
        {
            txtMoney.text = S.GetNumberString(DataManager.mlUserWealth);
            txtMoneyKor.text = U.GetStringNumber(DataManager.mlUserWealth);

            RefreshInfo();
        }
    }

    /// <summary>
    /// Marks the balance in red, replaces its text and hides txtMoneyKor. Neither UpdateMoney nor
    /// SetTextColor restores that label's visibility, so it stays hidden until something else
    /// reactivates it. A later SetTextColor call does overwrite the red colour.
    /// </summary>
    public void ShowBankrupt()
    {
        txtMoney.color = Color.red;
        txtMoney.text = "파산";
        txtMoneyKor.gameObject.SetActive(false);
    }

    /// <summary>
    /// ShowGoBak and the seven methods after it each toggle exactly one penalty marker, with no
    /// check of game state. The caller decides when each one applies.
    /// </summary>
    public void ShowGoBak()
    {   
        objGobak.SetActive(true);
    }

    public void HideGoBak()
    {   
        objGobak.SetActive(false);
    }

    public void ShowPiBak()
    {   
        objPibak.SetActive(true);
    }

    public void HidePiBak()
    {   
        objPibak.SetActive(false);
    }

    public void ShowMungBak()
    {   
        objMungbak.SetActive(true);
    }

    public void HideMungBak()
    {   
        objMungbak.SetActive(false);
    }

    public void ShowGwangBak()
    {   
        objGwangbak.SetActive(true);
    }

    public void HideGwangBak()
    {   
        objGwangbak.SetActive(false);
    }

    /// <summary>
    /// Redraws the score text, the go, shake, bbuck and milgi counters, and both set-marker groups
    /// from the current player in PlayManager. Every marker is set explicitly on or off, so
    /// repeated calls reach the same state whatever the panel showed before.
    /// </summary>
    public void RefreshInfo()
    {
        if (isEnemy)
        {   
            // Below 7, the base score is shown with any multiplier listed beside it and not
            // applied. For example, totalScore 5 with currentMultiple 2 shows "5점x2배", and a
            // multiple of 1 shows just "5점".
            if (PlayManager.Instance.enemy.totalScore < 7) 
            {   
                if (PlayManager.Instance.enemy.currentMultiple > 1)
                {
                    txtScore.text = PlayManager.Instance.enemy.totalScore
                                  + "점x" + PlayManager.Instance.enemy.currentMultiple + "배";
                }
                else
                {
                    txtScore.text = PlayManager.Instance.enemy.totalScore + "점";
                }
            }
            else
            {
                // From 7 upward, goCount is added to totalScore before the multiplier is applied,
                // and the breakdown is shown in brackets. For example, goCount 2, totalScore 8 and
                // currentMultiple 2 give (2+8)*2 = 20 and show "20점(10점x2배)".
                if (PlayManager.Instance.enemy.currentMultiple > 1)
                {
                    txtScore.text = (PlayManager.Instance.enemy.goCount 
                                   + PlayManager.Instance.enemy.totalScore)
                                 * PlayManager.Instance.enemy.currentMultiple
                                 + "점(" + (PlayManager.Instance.enemy.goCount 
                                          + PlayManager.Instance.enemy.totalScore)
                                 + "점x" + PlayManager.Instance.enemy.currentMultiple + "배)";
                }
                else
                {
                    txtScore.text = (PlayManager.Instance.enemy.goCount 
                                   + PlayManager.Instance.enemy.totalScore) + "점";
                }
            }

            // A zero count hides the marker and also clears the label, so no stale number remains
            // behind a hidden marker.
            if (PlayManager.Instance.enemy.goCount > 0)
            {
                objGo.SetActive(true);
                txtGoCount.text = PlayManager.Instance.enemy.goCount.ToString();
            }
            else
            {
                objGo.SetActive(false);
                txtGoCount.text = string.Empty;
            }

            if (PlayManager.Instance.enemy.shakeCount > 0)
            {
                objShake.SetActive(true);
                txtShakeCount.text = PlayManager.Instance.enemy.shakeCount.ToString();
            }
            else
            {
                objShake.SetActive(false);
                txtShakeCount.text = string.Empty;
            }

            if (PlayManager.Instance.enemy.bbuckCount > 0)
            {
                objBBuck.SetActive(true);
                txtBBuckCount.text = PlayManager.Instance.enemy.bbuckCount.ToString();
            }
            else
            {
                objBBuck.SetActive(false);
                txtBBuckCount.text = string.Empty;
            }

            // countMilgi is a single value on PlayManager, not on either player, so the enemy and
            // user panels always show the same milgi text. The label is the result of
            // U.GetPower(2, countMilgi) followed by "배".
            if (PlayManager.Instance.countMilgi > 0)
            {
                objMilgi.SetActive(true);
                txtMilgiCount.text = U.GetPower(2, PlayManager.Instance.countMilgi) + "배";
            }
            else
            {
                objMilgi.SetActive(false);
                txtMilgiCount.text = string.Empty;
            }

            if (PlayManager.Instance.enemy.IsHongdanAlert)
            {   
                bisangHongdan.SetActive(true);
            }
            else
            {
                bisangHongdan.SetActive(false);
            }

            if (PlayManager.Instance.enemy.IsChungdanAlert)
            {   
                bisangChungdan.SetActive(true);
            }
            else
            {
                bisangChungdan.SetActive(false);
            }

            if (PlayManager.Instance.enemy.IsChodanAlert)
            {   
                bisangChodan.SetActive(true);
            }
            else
            {
                bisangChodan.SetActive(false);
            }

            if (PlayManager.Instance.enemy.IsGodoriAlert)
            {   
                bisangGodori.SetActive(true);
            }
            else
            {
                bisangGodori.SetActive(false);
            }

            if (PlayManager.Instance.enemy.IsHongdan)
            {   
                objHongdan.SetActive(true);
            }
            else
            {
                objHongdan.SetActive(false);
            }

            if (PlayManager.Instance.enemy.IsChungdan)
            {   
                objChungdan.SetActive(true);
            }
            else
            {
                objChungdan.SetActive(false);
            }

            if (PlayManager.Instance.enemy.IsChodan)
            {   
                objChodan.SetActive(true);
            }
            else
            {
                objChodan.SetActive(false);
            }

            if (PlayManager.Instance.enemy.IsGodori)
            {   
                objGodori.SetActive(true);
            }
            else
            {
                objGodori.SetActive(false);
            }
        }
        else
        {
            // This user branch repeats the enemy branch line for line against
            // PlayManager.Instance.user, so any change to the score format or the markers has to
            // be made in both branches.
            if (PlayManager.Instance.user.totalScore < 7) 
            {   
                if (PlayManager.Instance.user.currentMultiple > 1)
                {
                    txtScore.text = PlayManager.Instance.user.totalScore
                                  + "점x" + PlayManager.Instance.user.currentMultiple + "배";
                }
                else
                {
                    txtScore.text = PlayManager.Instance.user.totalScore + "점";
                }
            }
            else
            {
                if (PlayManager.Instance.user.currentMultiple > 1)
                {
                    txtScore.text = (PlayManager.Instance.user.goCount 
                                   + PlayManager.Instance.user.totalScore)
                                 * PlayManager.Instance.user.currentMultiple
                                 + "점(" + (PlayManager.Instance.user.goCount 
                                          + PlayManager.Instance.user.totalScore)
                                 + "점x" + PlayManager.Instance.user.currentMultiple + "배)";
                }
                else
                {
                    txtScore.text = (PlayManager.Instance.user.goCount 
                                   + PlayManager.Instance.user.totalScore) + "점";
                }
            }

            if (PlayManager.Instance.user.goCount > 0)
            {
                objGo.SetActive(true);
                txtGoCount.text = PlayManager.Instance.user.goCount.ToString();
            }
            else
            {
                objGo.SetActive(false);
                txtGoCount.text = string.Empty;
            }

            if (PlayManager.Instance.user.shakeCount > 0)
            {
                objShake.SetActive(true);
                txtShakeCount.text = PlayManager.Instance.user.shakeCount.ToString();
            }
            else
            {
                objShake.SetActive(false);
                txtShakeCount.text = string.Empty;
            }

            if (PlayManager.Instance.user.bbuckCount > 0)
            {
                objBBuck.SetActive(true);
                txtBBuckCount.text = PlayManager.Instance.user.bbuckCount.ToString();
            }
            else
            {
                objBBuck.SetActive(false);
                txtBBuckCount.text = string.Empty;
            }

            if (PlayManager.Instance.countMilgi > 0)
            {
                objMilgi.SetActive(true);
                txtMilgiCount.text = U.GetPower(2, PlayManager.Instance.countMilgi) + "배";
            }
            else
            {
                objMilgi.SetActive(false);
                txtMilgiCount.text = string.Empty;
            }

            if (PlayManager.Instance.user.IsHongdanAlert)
            {   
                bisangHongdan.SetActive(true);
            }
            else
            {
                bisangHongdan.SetActive(false);
            }

            if (PlayManager.Instance.user.IsChungdanAlert)
            {   
                bisangChungdan.SetActive(true);
            }
            else
            {
                bisangChungdan.SetActive(false);
            }

            if (PlayManager.Instance.user.IsChodanAlert)
            {   
                bisangChodan.SetActive(true);
            }
            else
            {
                bisangChodan.SetActive(false);
            }

            if (PlayManager.Instance.user.IsGodoriAlert)
            {   
                bisangGodori.SetActive(true);
            }
            else
            {
                bisangGodori.SetActive(false);
            }

            if (PlayManager.Instance.user.IsHongdan)
            {   
                objHongdan.SetActive(true);
            }
            else
            {
                objHongdan.SetActive(false);
            }

            if (PlayManager.Instance.user.IsChungdan)
            {   
                objChungdan.SetActive(true);
            }
            else
            {
                objChungdan.SetActive(false);
            }

            if (PlayManager.Instance.user.IsChodan)
            {   
                objChodan.SetActive(true);
            }
            else
            {
                objChodan.SetActive(false);
            }

            if (PlayManager.Instance.user.IsGodori)
            {   
                objGodori.SetActive(true);
            }
            else
            {
                objGodori.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Builds a summary of the enemy's counts, such as go and shake. It joins with ", " only the
    /// counts above zero, in the order go, shake, bbuck. The separator is added only when the
    /// builder already holds text, so there is never a leading comma. For example, goCount 2,
    /// shakeCount 0 and bbuckCount 1 give "2고, 1뻑". When every count is zero, the result is an
    /// empty string.
    /// </summary>
    private string MakeEnemyScore()
    {
        StringBuilder sb = new StringBuilder();
        
        if (PlayManager.Instance.enemy.goCount > 0)
        {
            sb.Append(PlayManager.Instance.enemy.goCount.ToString());
            sb.Append("고");
        }

        if (PlayManager.Instance.enemy.shakeCount > 0)
        {
            if (sb.Length != 0)
            {
                sb.Append(", ");
            }

            sb.Append(PlayManager.Instance.enemy.shakeCount.ToString());
            sb.Append("흔");
        }

        if (PlayManager.Instance.enemy.bbuckCount > 0)
        {
            if (sb.Length != 0)
            {
                sb.Append(", ");
            }

            sb.Append(PlayManager.Instance.enemy.bbuckCount.ToString());
            sb.Append("뻑");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Same construction as MakeEnemyScore but reads PlayManager.Instance.user, and it may append
    /// the win streak at the end.
    /// </summary>
    private string MakeUserScore()
    {
        StringBuilder sb = new StringBuilder();
        
        if (PlayManager.Instance.user.goCount > 0)
        {
            sb.Append(PlayManager.Instance.user.goCount.ToString());
            sb.Append("고");
        }

        if (PlayManager.Instance.user.shakeCount > 0)
        {
            if (sb.Length != 0)
            {
                sb.Append(", ");
            }

            sb.Append(PlayManager.Instance.user.shakeCount.ToString());
            sb.Append("흔");
        }

        if (PlayManager.Instance.user.bbuckCount > 0)
        {
            if (sb.Length != 0)
            {
                sb.Append(", ");
            }

            sb.Append(PlayManager.Instance.user.bbuckCount.ToString());
            sb.Append("뻑");
        }

        // The streak is included only from two wins in a row, so a winRowCount of 1 adds nothing.
        // For example, goCount 1 with winRowCount 3 and no shakes or bbucks gives "1고, 3연승".
        if (PlayManager.Instance.user.winRowCount > 1)
        {
            if (sb.Length != 0)
            {
                sb.Append(", ");
            }

            sb.Append(PlayManager.Instance.user.winRowCount + "연승");
        }

        return sb.ToString();
    }
}
