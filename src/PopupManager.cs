/*
 * Popup and event hub for a play scene. The static Instance is set by the first Awake; the Show
 * methods activate a popup object and pass it its data, and popups report choices back through
 * SetEvent, which drives PlayManager, DataManager, EffectManager and scene loads. Many steps are
 * deferred with Invoke, so values they need, such as the bbuck relay flag and count, are kept in
 * fields first. On levels whose D.LEVEL_TYPE entry is special, the character in arrayChar decides
 * which prompts open, which are answered automatically, and when bbuck money is settled without a
 * popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopupManager : MonoBehaviour
{
    /// <summary>
    /// Awake assigns it only while null, so the first PopupManager to wake keeps the slot and later
    /// ones leave it unchanged.
    /// </summary>
    public static PopupManager Instance;

	public GameObject popSelectFirst;
	public GameObject popSelectSecond;
	public GameObject popShakeUser;
	public GameObject popChongtongUser;
	public GameObject popChongtongEnemy;
	public GameObject popChongtongUserInPlay;
	public GameObject popChongtongEnemyInPlay;
	public GameObject popGoStopUser;
	public GameObject popGoStopSpecial;
	public GameObject popSelect32;
	public GameObject popShakeUserFour;
	public GameObject popBBuck;
    public GameObject popBBuckEnemy;
	public GameObject popResult;
    public GameObject popResultSpecial;
	public GameObject popChongtongGround;
	public GameObject popNagari;

    //특수는 전용창 사용
    public GameObject popBBuckSpecial;
    public GameObject popBBuckSpecialEnemy;

    public GameObject popSkill;

    /// <summary>
    /// Kept in fields because Invoke cannot pass arguments; the delayed bbuck popups read them one
    /// second after ShowBBuck.
    /// </summary>
    bool isRelayBBuck;
    int countBBuck;

    void Awake()
    {
        if(null == Instance)
        {
            Instance = this;
        }
    }

    void DelayExit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Activates before SetInfo; PShakeUser.SetInfo writes into the array that its Init allocates.
    /// </summary>
    public void ShowShakeUser(int[] indexies)
    {
        SoundManager.Instance.PlayEffect(enumEffect.popup);
        popShakeUser.SetActive(true);
        popShakeUser.GetComponent<PShakeUser>().SetInfo(indexies);
    }

    public void ShowShakeUserFour(int[] indexies)
    {
        SoundManager.Instance.PlayEffect(enumEffect.popup);
        popShakeUserFour.SetActive(true);
        popShakeUserFour.GetComponent<PShakeUserFour>().SetInfo(indexies);
    }

    /// <summary>
    /// The first choice uses PSelectFirst and the flip choice PSelectSecond; either picks by itself
    /// on the computer's turn.
    /// </summary>
    public void ShowSelectPop(int _idx1, int _idx2)
    {
        SoundManager.Instance.PlayEffect(enumEffect.popup);
        popSelectFirst.SetActive(true);
        popSelectFirst.GetComponent<PSelectFirst>().SetInfo(_idx1, _idx2);
    }

    public void ShowSelectPopFlip(int _idx1, int _idx2)
    {
        SoundManager.Instance.PlayEffect(enumEffect.popup);
        popSelectSecond.SetActive(true);
        popSelectSecond.GetComponent<PSelectSecond>().SetInfo(_idx1, _idx2);
    }

    /// <summary>
    /// Only activates the popup; PSelect32 takes no data and forwards its own events.
    /// </summary>
    public void ShowSelect32()
    {
        SoundManager.Instance.PlayEffect(enumEffect.popup);
        popSelect32.SetActive(true);
    }

    /// <summary>
    /// Outside special levels the normal popup opens after one second. On special levels, spirit
    /// skips the popup below three bbucks; barbarian settles money without a popup only on the
    /// user's turn below three; stupid and any other character do so only on the computer's turn
    /// below three. Every other case opens the special popup after one second; e.g. barbarian,
    /// computer's turn, count 1 opens it.
    /// </summary>
    public void ShowBBuck(bool relay, int count)
    {
        isRelayBBuck = relay;
        countBBuck = count;

        if (D.LEVEL_TYPE[DataManager.curPlayLevel] == enumType.special)
        {
            switch (DataManager.arrayChar[DataManager.curPlayLevel])
            {
                case enumSpecial.spirit://운명의 마녀
                    // Spirit moves the get list at once with no money change for counts below
                    // three.
                    if (this.countBBuck < 3)
                    {
                        SetEvent(ClickEvent.f_BBUCK_OK_USER);
                    }
                    else
                    {
                        Invoke("ShowBBuckDelaySpecial", 1f);
                    }
                    break;
                case enumSpecial.barbarian:                    
                    if (PlayManager.Instance.IsUserTurn)
                    {
                        if (this.countBBuck < 3)
                        {
                            //빡이는 3빡에만 띄움
                            ProcessBBuckWithoutPop(countBBuck);
                            SetEvent(ClickEvent.f_BBUCK_OK_USER);
                        }
                        else
                        {
                            Invoke("ShowBBuckDelaySpecial", 1f);
                        }                        
                    }
                    else
                    {
                        Invoke("ShowBBuckDelaySpecial", 1f);
                    }
                    break;
                case enumSpecial.stupid:
                default:
                    if (PlayManager.Instance.IsUserTurn)
                    {
                        Invoke("ShowBBuckDelaySpecial", 1f);
                    }
                    else
                    {
                        if(this.countBBuck < 3)
                        {
                            //빡이는 3빡하면 멈춤
                            ProcessBBuckWithoutPop(countBBuck);
                            SetEvent(ClickEvent.f_BBUCK_OK_USER);
                        }
                        else
                        {
                            Invoke("ShowBBuckDelaySpecial", 1f);
                        }
                    }
                    break;
            }
        }
        else
        {
            Invoke("ShowBBuckDelay", 1f);
        }
    }

    /// <summary>
    /// Amount is stage money times D.FIRST_BBUCK_SCORE for count 1 and twice that for count 2; any
    /// other count leaves it 0.
    /// </summary>
    void ProcessBBuckWithoutPop(int count)
    {
        long bbuckMoney = 0;

        if (count == 2)
        {
            bbuckMoney = DataManager.mlStageMoney * (D.FIRST_BBUCK_SCORE * 2);
        }

        if (count == 1)
        {
            bbuckMoney = DataManager.mlStageMoney * (D.FIRST_BBUCK_SCORE);
        }

        // Barbarian charges the user and pays the AI only when the computer holds the turn; stupid
        // pays the user only on the user's turn.
        if (DataManager.arrayChar[DataManager.curPlayLevel] == enumSpecial.barbarian)
        {
            if (false == PlayManager.Instance.IsUserTurn)
            {
                DataManager.Instance.AddAIMoney(bbuckMoney);
                DataManager.Instance.ReduceUserMoney(bbuckMoney);
            }
        }

        if (DataManager.arrayChar[DataManager.curPlayLevel] == enumSpecial.stupid)
        {
            if (PlayManager.Instance.IsUserTurn)
            {
                DataManager.Instance.AddUserMoney(bbuckMoney);
            }
        }

        // Both info panels refresh even when no money moved.
        PlayManager.Instance.userInfo.UpdateMoney();
        PlayManager.Instance.enemyInfo.UpdateMoney();
    }    

    /// <summary>
    /// The turn at the moment this delayed call runs decides whether the user's or the computer's
    /// special popup opens.
    /// </summary>
    void ShowBBuckDelaySpecial()
    {
        SoundManager.Instance.PlayEffect(enumEffect.popup);
        if (PlayManager.Instance.IsUserTurn)
        {
            popBBuckSpecial.SetActive(true);
            PopBBuckSpecial pb = popBBuckSpecial.GetComponent<PopBBuckSpecial>();
            pb.SetInfo(isRelayBBuck, countBBuck);
        }
        else
        {
            popBBuckSpecialEnemy.SetActive(true);
            PopBBuckSpecial pb = popBBuckSpecialEnemy.GetComponent<PopBBuckSpecial>();
            pb.SetInfo(isRelayBBuck, countBBuck);
        }
    }

    void ShowBBuckDelay()
    {
        SoundManager.Instance.PlayEffect(enumEffect.popup);
        if (PlayManager.Instance.IsUserTurn)
        {
            popBBuck.SetActive(true);
            PopBBuck pb = popBBuck.GetComponent<PopBBuck>();
            pb.SetInfo(isRelayBBuck, countBBuck);
        }
        else
        {
            popBBuckEnemy.SetActive(true);
            PopBBuck pb = popBBuckEnemy.GetComponent<PopBBuck>();
            pb.SetInfo(isRelayBBuck, countBBuck);
        }
    }

    /// <summary>
    /// User popups use PChongtong and the computer's use PChongtongOther; the in-play pair reuses
    /// those classes on separate objects.
    /// </summary>
    public void ShowChongtongUser(int _month)
    {
        SoundManager.Instance.PlayEffect(enumEffect.popup);
        popChongtongUser.SetActive(true);
        popChongtongUser.GetComponent<PChongtong>().SetInfo(_month);
    }

    public void ShowChongtongEnemy(int _month)
    {
        SoundManager.Instance.PlayEffect(enumEffect.popup);
        popChongtongEnemy.SetActive(true);
        popChongtongEnemy.GetComponent<PChongtongOther>().SetInfo(_month);
    }

    public void ShowChongtongUserInPlay(int _month)
    {
        SoundManager.Instance.PlayEffect(enumEffect.popup);
        popChongtongUserInPlay.SetActive(true);
        popChongtongUserInPlay.GetComponent<PChongtong>().SetInfo(_month);
    }

    public void ShowChongtongEnemyInPlay(int _month)
    {
        SoundManager.Instance.PlayEffect(enumEffect.popup);
        popChongtongEnemyInPlay.SetActive(true);
        popChongtongEnemyInPlay.GetComponent<PChongtongOther>().SetInfo(_month);
    }

    public void ShowChongtongGround(int _month)
    {
        SoundManager.Instance.PlayEffect(enumEffect.popup);
        popChongtongGround.SetActive(true);
        popChongtongGround.GetComponent<PChongtongGround>().SetInfo(_month);
    }

    /// <summary>
    /// SetInfo runs before activation, so texts, clip and buttons are set when the popup becomes
    /// active.
    /// </summary>
    public void ShowResult(int score, int multiple, int cntGo, long money)
    {
        if (D.LEVEL_TYPE[DataManager.curPlayLevel] == enumType.special)
        {
            var result = popResultSpecial.GetComponent<PopResultSpecial>();
            result.SetInfo(score, multiple, cntGo, money);
            popResultSpecial.SetActive(true);
        }
        else
        {
            var result = popResult.GetComponent<PopResult>();
            result.SetInfo(score, multiple, cntGo, money);
            popResult.SetActive(true);
        }
    }

    /// <summary>
    /// On special levels spirit gets its own go/stop popup, barbarian always stops automatically
    /// for whoever holds the turn, and stupid or any other character gets the normal user popup.
    /// </summary>
    public void ShowGoStop()
    {
        SoundManager.Instance.PlayEffect(enumEffect.popup_gostop);
        if (D.LEVEL_TYPE[DataManager.curPlayLevel] == enumType.special)
        {
            switch (DataManager.arrayChar[DataManager.curPlayLevel])
            {
                case enumSpecial.spirit:
                    popGoStopSpecial.SetActive(true);
                    break;
                case enumSpecial.barbarian:
                    if (PlayManager.Instance.IsUserTurn)
                    {
                        SetEvent(ClickEvent.d_GOSTOP_STOP_USER);
                    }
                    else
                    {
                        SetEvent(ClickEvent.d_GOSTOP_STOP_OTHER);
                    }
                    break;
                case enumSpecial.stupid:
                default:
                    popGoStopUser.SetActive(true);
                    break;
            }
            
        }
        else
        {
            popGoStopUser.SetActive(true);
        }
    }

    //AI용
    public void ShowGoStopOther()
    {
        AutoSelectGoStop();
    }

    /// <summary>
    /// AI level maps to a limit (4 to 3, 3 to 4, 2 to 5, 1 to 6, else 5); it goes while
    /// PlayManager's user totalScore is below the limit and stops otherwise. Example: level 2 and
    /// user score 4 gives 4 &lt; 5, so go.
    /// </summary>
    void AutoSelectGoStop()
    {
        var level = DataManager.miAILevel;

        int scoreLimit = 0;

        switch (level)
        {
            case 4:
                scoreLimit = 3; break;
            case 3:
                scoreLimit = 4; break;
            case 2:
                scoreLimit = 5; break;
            case 1:
                scoreLimit = 6; break;
            default:
                scoreLimit = 5; break;
        }

        if (PlayManager.Instance.user.totalScore < scoreLimit)
        {
            SetEvent(ClickEvent.d_GOSTOP_GO_OTHER);
        }
        else
        {
            SetEvent(ClickEvent.d_GOSTOP_STOP_OTHER);
        }
    }

    /// <summary>
    /// Single dispatch for every popup choice; cases that end a hand spawn an effect and defer the
    /// next step one second with Invoke, and unlisted or empty cases do nothing.
    /// </summary>
    public void SetEvent(ClickEvent evt)
    {
        switch (evt)
        {
            case ClickEvent.a_ADD_WAIT_CARD: 
                PlayManager.Instance.GetPlayer().AddWaitCardToGround(); //빡일 때
                break;
            case ClickEvent.a_ADD_WAIT_CARD_AFTER_FLIP:
                PlayManager.Instance.GetPlayer().AddWaitCardToGroundAfterFlip();
                break;
            case ClickEvent.b_SHAKE_CANCEL:
                PlayManager.Instance.GetPlayer().AddWaitCardToGroundShake();
                break;
            case ClickEvent.b_SHAKE_OK:
                // Confirming marks the user object as shaken and counts it, then places the
                // waiting card as a cancel does.
                PlayManager.Instance.user.IsShake = true;
                PlayManager.Instance.user.shakeCount++;
                PlayManager.Instance.GetPlayer().AddWaitCardToGroundShake();
                break;
            case ClickEvent.c_CHONGTONG_STOP:
                // Stopping on chongtong makes the user the winner; DelayChongtongResult shows the
                // result one second later.
                PlayManager.Instance.SetUserWin(true);                
                EffectManager.Instance.SpawnEffect(32, Vector3.zero);

                Invoke("DelayChongtongResult", 1.0f);

                break;
            // Going on chongtong flags that player and starts the turn; the in-play variants below
            // instead re-run that player's go/stop check.
            case ClickEvent.c_CHONGTONG_GO:
                PlayManager.Instance.user.playWithChongtong = true;
                PlayManager.Instance.StartTurn();
                break;
            case ClickEvent.y_CHONGTONG_GO_ENEMY:
                PlayManager.Instance.enemy.playWithChongtong = true;
                PlayManager.Instance.StartTurn();
                break;
            case ClickEvent.c_CHONGTONG_DRAW:
                PlayManager.Instance.ReStartGame();
                break;
            case ClickEvent.p_RESULT_DRAW_OK:
                PlayManager.Instance.ReStartGame();
                break;
            case ClickEvent.d_GOSTOP_STOP_USER:
                EffectManager.Instance.SpawnEffect(32, Vector3.zero);
                PlayManager.Instance.user.ShowResultPop();
                break;
            case ClickEvent.d_GOSTOP_GO_USER:
                PlayManager.Instance.user.goCount++;
                // The effect index follows the go count, e.g. the first go spawns index 0;
                // DelayAfterGo changes the turn one second later.
                EffectManager.Instance.SpawnEffect(PlayManager.Instance.user.goCount - 1, Vector3.zero);
                Invoke("DelayAfterGo",1.0f);
                break;
            case ClickEvent.d_GOSTOP_STOP_OTHER:
                EffectManager.Instance.SpawnEffect(32, Vector3.zero);
                PlayManager.Instance.enemy.ShowResultPop();
                break;
            case ClickEvent.d_GOSTOP_GO_OTHER:
                PlayManager.Instance.enemy.goCount++;
                EffectManager.Instance.SpawnEffect(PlayManager.Instance.enemy.goCount - 1, Vector3.zero);
                Invoke("DelayAfterGo", 1.0f);
                break;
            // Cancelling resumes the turn check through TurnCheckProcess2; accepting calls
            // Move32ToPi on the user.
            case ClickEvent.e_SELECT_32_CALCEL:
                PlayManager.Instance.TurnCheckProcess2();
                break;
            case ClickEvent.e_SELECT_32_OK:
                PlayManager.Instance.user.Move32ToPi();
                break;
            // The bbuck and jjock confirmations move the current player's get list, while ddadak
            // and ssel name the user or the computer explicitly.
            case ClickEvent.f_BBUCK_OK_USER:
                PlayManager.Instance.GetPlayer().MoveGetListToPlayer();
                break;
            case ClickEvent.f_BBUCK_OK_OTHER:
                PlayManager.Instance.GetPlayer().MoveGetListToPlayer();
                break;
            case ClickEvent.g_JJOCK_OK_USER:
                PlayManager.Instance.GetPlayer().MoveGetListToPlayer();
                break;
            case ClickEvent.g_JJOCK_OK_OTHER:
                PlayManager.Instance.GetPlayer().MoveGetListToPlayer();
                break;
            case ClickEvent.o_END_GAME_BBUCK: //폭탄에 의한 끝장
                // Whoever holds the turn is made the winner of a hand ended by bbucks;
                // DelayBBuckResult follows one second later.
                PlayManager.Instance.IsUserWin = PlayManager.Instance.IsUserTurn;
                EffectManager.Instance.SpawnEffect(32, Vector3.zero);

                Invoke("DelayBBuckResult", 1.0f);
                break;
            case ClickEvent.h_DDADAK_OK_USER:
                PlayManager.Instance.user.MoveGetListToPlayer();
                break;
            case ClickEvent.h_DDADAK_OK_OTHER:
                PlayManager.Instance.enemy.MoveGetListToPlayer();
                break;
            case ClickEvent.i_SSEL_OK_USER:
                PlayManager.Instance.user.MoveGetListToPlayer();
                break;
            case ClickEvent.i_SSEL_OK_OTHER:
                PlayManager.Instance.enemy.MoveGetListToPlayer();
                break;
            case ClickEvent.j_RESULT_EXIT:
                DataManager.Instance.Save();
                SceneManager.LoadScene("Main");
                break;
            case ClickEvent.j_RESULT_OK: //결과창, 도전
                // Continuing clears countMilgi and saves before restarting; j_RESULT_EXIT above
                // saves but leaves countMilgi.
                PlayManager.Instance.countMilgi = 0;
                DataManager.Instance.Save();
                PlayManager.Instance.ReStartGame();
                break;
            // Only this money-lack case acts, loading the Safe scene; the remaining money-lack and
            // exit cases do nothing here.
            case ClickEvent.k_MONEY_LACK_GO_SAFE:
                SceneManager.LoadScene("Safe");
                break;
            case ClickEvent.k_MONEY_LACK_OK:

                break;
            case ClickEvent.l_AUTO_PLAY_CANCEL:
                PlayManager.Instance.StopAutoMode();
                break;
            case ClickEvent.s_LOSE_BONUS_OK:
                PlayManager.Instance.ReStartGame();
                break;
            case ClickEvent.t_POP_EXIT_CANCEL:
                break;
            case ClickEvent.t_POP_EXIT_OK:
                break;
            case ClickEvent.v_INIT_DATA_CANCEL:
                break;
            case ClickEvent.w_GO_TITLE:
                PlayManager.Instance.countMilgi = 0;
                DataManager.Instance.Save();
                SceneManager.LoadScene("Main");
                break;
            // Shows an effect and restarts one second later through DelayRestart.
            case ClickEvent.x_NAGARI_OK:
                EffectManager.Instance.SpawnEffect(14, Vector3.zero);
                Invoke("DelayRestart", 1.0f);
                break;
            case ClickEvent.y_RESULT_MILGI:
                // Free pushes remain while miMilgiFree exceeds countMilgi: with 2 free and 1 used,
                // ADInfo.Show runs, the count becomes 2 and the game restarts. Otherwise a ready
                // video is shown, or a toast explains and nothing else happens.
                if(ADInfo.Instance.miMilgiFree > PlayManager.Instance.countMilgi)
                {
                    ADInfo.Instance.Show();
                    PlayManager.Instance.countMilgi++;
                    // The toast shows the value U.GetPower returns for 2 and the new countMilgi.
                    int multiple = U.GetPower(2, PlayManager.Instance.countMilgi);
                    UNative.Instance.ShowToastShort((multiple) + "배 밀기!" + '\n' + "이번판 무효! 다음판 " + multiple + "배요!");
                    PlayManager.Instance.ReStartGame();
                }
                else
                {
                    if (ADInfo.Instance.IsReadyVideo())
                    {
                        ADInfo.Instance.ShowVideo();
                    }
                    else
                    {
                        UNative.Instance.ShowToastShort("죄송합니다. 밀기에 필요한 동영상 광고가 준비되지 않았습니다. 인터넷 연결을 확인하세요.");
                        return;
                    }
                }
                break;
            case ClickEvent.z_CHONGTONG_INPLAY_GO:
                PlayManager.Instance.user.playWithChongtong = true;
                PlayManager.Instance.user.CheckGoStop();
                break;
            case ClickEvent.z_CHONGTONG_INPLAY_STOP:
                PlayManager.Instance.SetUserWin(true);
                EffectManager.Instance.SpawnEffect(32, Vector3.zero);

                Invoke("DelayChongtongResult", 1.0f);
                break;
            case ClickEvent.z_CHONGTONG_INPLAY_GO_ENEMY:
                PlayManager.Instance.enemy.playWithChongtong = true;
                PlayManager.Instance.enemy.CheckGoStop();
                break;
            // Skips the free-push check and goes straight to the video, or the toast when none is
            // ready.
            case ClickEvent.z_RESULT_FORCE_MINGI:
                if(ADInfo.Instance.IsReadyVideo())
                {
                    ADInfo.Instance.ShowVideo();
                }
                else
                {
                    UNative.Instance.ShowToastShort("죄송합니다. 밀기에 필요한 동영상 광고가 준비되지 않았습니다. 인터넷 연결을 확인하세요.");
                    return;
                }
                break;
        }
    }

    /// <summary>
    /// Moves tempMoneyForMilgi from the winner to the loser (user to AI after a user win, AI to
    /// user otherwise), then counts the push, shows the toast, hides the normal result popup and
    /// restarts.
    /// </summary>
    public void HideResultAfterVideo()
    {
        if ((PlayManager.Instance.IsUserWin))
        {
            DataManager.Instance.AddAIMoney(DataManager.tempMoneyForMilgi);
            DataManager.Instance.ReduceUserMoney(DataManager.tempMoneyForMilgi);
        }
        else
        {
            DataManager.Instance.AddUserMoney(DataManager.tempMoneyForMilgi);
            DataManager.Instance.ReduceAIMoney(DataManager.tempMoneyForMilgi);
        }            

        PlayManager.Instance.countMilgi++;
        int multiple = U.GetPower(2, PlayManager.Instance.countMilgi);
        UNative.Instance.ShowToastShort((multiple) + "배 밀기! 이번판 무효! 다음판 " + multiple + "배요!");

        popResult.SetActive(false);
        PlayManager.Instance.ReStartGame();
    }


    public void DelayRestart()
    {
        PlayManager.Instance.ReStartGame();
    }

    public void ShowNagari()
    {
        popNagari.SetActive(true);
    }

    /// <summary>
    /// Runs one second after either go choice and hands the turn over.
    /// </summary>
    void DelayAfterGo()
    {
        PlayManager.Instance.ChangeTurn();
    }

    /// <summary>
    /// Chongtong result: score 7, multiple 1, no go, money 7 times stage money; e.g. stage money
    /// 100 gives 700.
    /// </summary>
    void DelayChongtongResult()
    {
        ShowResult(7, 1, 0, 7 * DataManager.Instance.GetStageMoney());
    }


    public void ShowSkillPopup()
    {
        popSkill.SetActive(true);
    }

    /// <summary>
    /// Bbuck ending result: score 21, multiple 1, no go, money 21 times stage money; e.g. 100 gives
    /// 2100.
    /// </summary>
    void DelayBBuckResult()
    {
        ShowResult(21, 1, 0, 21 * DataManager.Instance.GetStageMoney());
    }
}
