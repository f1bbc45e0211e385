/*
 * Runs the round flow for the card table: it builds or re-collects the card objects into one
 * stack, drops the stack, deals cards to the field and both hands, and then drives turns. cardList
 * holds the stacked card GameObjects and cardData holds the shuffled S_Card data they are given. A
 * first round goes Start, InitNormal, MakeCards, IEMakeCards, DropStack, DropEffect, StartShare
 * and ShareCards. A restart goes ReStartGame, GatherCards, IEGatherCards, LiftStack,
 * StartAfterGather and then the same DropStack chain. Tween and Invoke callbacks link these steps,
 * and IsUserTurn picks whose side each step acts on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake only while still null, so the first PlayManager to wake keeps it; later ones
    /// run the rest of Awake but do not replace it.
    /// </summary>
    public static PlayManager Instance;

    public bool IsUserFirst { get; set; }
    public bool IsUserTurn { get; set; }
    public int countTurn { get; set; }
    /// <summary>
    /// Reset to -1 by InitNormal and InitBeforeGather.
    /// </summary>
    public int firstBBuckTurn { get; set; }     // 첫 빽도턴. 이 턴 이후로는 빽도 가능
    public int countNagari { get; set; }        // 난 횟수
    /// <summary>
    /// Read by DropEffect: above zero it picks an extra effect index and lengthens the pause before
    /// dealing.
    /// </summary>
    public int countMilgi { get; set; }         // 밀기 횟수
    public GameObject objUserInfo;
    public GameObject objEnemyInfo;
    public Text txtStageMoney;
    public GameObject pfCard;
    [HideInInspector]
    public PlayInfo userInfo;
    [HideInInspector]
    public PlayInfo enemyInfo;

    /// <summary>
    /// Shuffled S_Card data from CardFactory; each deal assigns a new list here, so the Clear
    /// before it only empties the old list.
    /// </summary>
    ArrayList cardData;
    /// <summary>
    /// Card GameObjects in stack order; dealing always takes from the end, the card with the
    /// highest sort order.
    /// </summary>
    ArrayList cardList;
    public Sprite[] sprCards;
    public Sprite[] sprCharacter;
    public Sprite[] sprSpecial;
    public Sprite[] sprUser;
    [HideInInspector]
    public Ground ground;
    [HideInInspector]
    public CardPlayer user;
    [HideInInspector]
    public CardPlayer enemy;
    [HideInInspector]
    public bool IsUserWin;

    GameObject currentCard;

    /// <summary>
    /// Sized by D.COUNT_POP_CARDS and filled by U.InitArray in Awake.
    /// </summary>
    private int[] cardNumOnPop;

    public bool isForceMilgi;
    [HideInInspector]
    public bool isAutoMode;
    [HideInInspector]
    public bool isExitReserved;

    /// <summary>
    /// Set by both chongtong checks; once set, CheckChongTongInPlay returns false until InitNormal
    /// or InitBeforeGather clears it.
    /// </summary>
    bool bCheckChongtong;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        cardList = new ArrayList();
        cardData = new ArrayList();
        // Needs scene objects named Ground, User and Enemy; if Find returns null, GetComponent
        // throws NullReferenceException.
        ground = GameObject.Find("Ground").GetComponent<Ground>();
        user = GameObject.Find("User").GetComponent<CardPlayer>();
        enemy = GameObject.Find("Enemy").GetComponent<CardPlayer>();

        LoadCardSprite();
        
        userInfo = objUserInfo.GetComponent<PlayInfo>();
        enemyInfo = objEnemyInfo.GetComponent<PlayInfo>();

        cardNumOnPop = new int[D.COUNT_POP_CARDS];
        U.InitArray(cardNumOnPop);
    }

    public void SetStageMoney()
    {
        txtStageMoney.text = "점" + U.GetStringNumber(DataManager.mlStageMoney);
    }

    private void Start()
    {
        // Start sets IsUserWin, so the user takes the first turn of the first round.
        IsUserWin = true;

        InitNormal();
    }
    
    public void InitNormal()
    {
        // The winner of the previous round moves first.
        if (IsUserWin)
        {
            IsUserTurn = true;
        }
        else
        {
            IsUserTurn = false;
        }
        
        DataManager.mainPopType = enumMainPopType.none;
        countTurn = 0;
        firstBBuckTurn = -1;
        isAutoMode = false;
        isExitReserved = false;
        bCheckChongtong = false;
        
        ground.Init();
        user.Init(false);
        enemy.Init(true);
        userInfo.Init(false);
        enemyInfo.Init(true);
        SetStageMoney();

        // Builds fresh card objects; later rounds reuse them through ReStartGame instead.
        MakeCards();
    }

    public void ReStartGame()
    {
        InitBeforeGather();

        GatherCards();
    }

    /// <summary>
    /// Unlike InitNormal, leaves the ground, the player slots and the existing card objects alone,
    /// because GatherCards still has to collect those cards.
    /// </summary>
    public void InitBeforeGather()
    {
        IsUserTurn = IsUserWin;
        countTurn = 0;
        firstBBuckTurn = -1;
        bCheckChongtong = false;

        userInfo.Init(false);
        enemyInfo.Init(true);
        user.HidePiCounter();
        enemy.HidePiCounter();
    }

    /// <summary>
    /// Runs as the LiftStack tween callback, once the gathered stack has been re-shuffled and
    /// raised.
    /// </summary>
    public void StartAfterGather()
    {
        SetStageMoney();

        ground.Recycle();
        user.Recycle();
        enemy.Recycle();

        DropStack();
    }

    public void StartAutoMode()
    {
        isAutoMode = true;

        // Starts the user's move right away when it is already the user's turn; otherwise auto
        // play waits for the turn to come round.
        if (IsUserTurn)
        {
            user.ComputeBrain();
        }
    }

    public void StopAutoMode()
    {
        isAutoMode = false;
    }

    public void SetUserWin(bool _value)
    {
        IsUserWin = _value;
    }

    public CardPlayer GetPlayer()
    {
        return IsUserTurn ? user : enemy;
    }

    public PlayInfo GetInfo(bool isEnemy)
    {
        return isEnemy ? enemyInfo : userInfo;
    }

    /// <summary>
    /// isEnemy names the asking side, so the opposite player is returned.
    /// </summary>
    public CardPlayer GetOther(bool isEnemy)
    {
        return isEnemy ? user : enemy;
    }

    public PlayInfo GetOtherInfo(bool isEnemy)
    {
        return isEnemy ? userInfo : enemyInfo;
    }

    public void TurnCheckProcess()
    {
        ground.CheckClean();

        // TurnCheckProcess2 runs only when the current player's CheckKunjin returns true;
        // otherwise this method does nothing more.
        if (IsUserTurn)
        {
            if (user.CheckKunjin())
            {
                TurnCheckProcess2();
            }
        }
        else
        {
            if (enemy.CheckKunjin())
            {
                TurnCheckProcess2();
            }
        }
    }

    public void TurnCheckProcess2()
    {
        user.SetScore();
        enemy.SetScore();
        EffectManager.Instance.SpawnInterval();
    }

    public void TurnCheckProcess3()
    {
        user.CheckState();
        enemy.CheckState();
        user.CalcMoney();
        enemy.CalcMoney();
        userInfo.RefreshInfo();
        enemyInfo.RefreshInfo();

        // A chongtong found here ends the check before the current player is asked CheckGoStop.
        if (CheckChongTongInPlay() == true)
            return;

        GetPlayer().CheckGoStop();
    }

    public void MakeCards()
    {
        // Raises the manager to y 5.6 so that DropStack can tween the stack down to
        // D.POS_CENTER_Y.
        transform.position = new Vector3(0f, 5.6f, 0f);
        StartCoroutine("IEMakeCards");
    }

    private IEnumerator IEMakeCards() {
        cardList.Clear();
        cardData.Clear();

        CardFactory.Instance().MakeCard();
        cardData = CardFactory.Instance().GetShuffledCards();

        int nCount = 0;
        // Card n is placed at y 5.6 + n * D.INT_CENTER_Y with sort order D.SORT_ORDER_GROUND + n,
        // so later cards stack higher and draw on top.
        foreach (S_Card data in cardData) {
            GameObject card = Instantiate (pfCard, new Vector3 (D.POS_CENTER_X, 5.6f + (nCount * D.INT_CENTER_Y), 0), Quaternion.identity);
			Card script = card.GetComponent<Card> ();
			script.SetProperties(data);
			script.ResetOrder(D.SORT_ORDER_GROUND + nCount);
            
            card.transform.localScale = new Vector3(D.SCALE_FIELD, D.SCALE_FIELD, card.transform.localScale.z);
            // Parenting keeps the world position set by Instantiate and makes the cards move with
            // the manager's tweens.
            card.transform.parent = transform;
            card.tag = "Card";
            cardList.Add(card);
            nCount++;
			// A zero-second wait resumes on a later frame, so card creation is spread over frames
			// and not done in one frame.
			yield return new WaitForSeconds (0f);
        }
        
        DropStack();
    }

    public void GatherCards()
    {
        // The user hand is cleaned of blank cards and rearranged before its cards are taken; the
        // enemy hand only loses its blank cards.
        user.slotHand.RemoveBlankCard();
        user.slotHand.ArrangeForPlayUserAlphaDefault();

        // Each slot list is cleared right after its cards are copied, so no card stays listed in
        // two places for the next deal.
        cardList.AddRange(user.slotHand.cards);
        user.slotHand.cards.Clear();
        cardList.AddRange(user.slotTwenty.cards);
        user.slotTwenty.cards.Clear();
        cardList.AddRange(user.slotTen.cards);
        user.slotTen.cards.Clear();
        cardList.AddRange(user.slotFive.cards);
        user.slotFive.cards.Clear();
        cardList.AddRange(user.slotOne.cards);
        user.slotOne.cards.Clear();
        
        enemy.slotHand.RemoveBlankCard();
        cardList.AddRange(enemy.slotHand.cards);
        enemy.slotHand.cards.Clear();
        cardList.AddRange(enemy.slotTwenty.cards);
        enemy.slotTwenty.cards.Clear();
        cardList.AddRange(enemy.slotTen.cards);
        enemy.slotTen.cards.Clear();
        cardList.AddRange(enemy.slotFive.cards);
        enemy.slotFive.cards.Clear();
        cardList.AddRange(enemy.slotOne.cards);
        enemy.slotOne.cards.Clear();

        foreach (GameObject obj in ground.listSlot)
        {
            Slot script = obj.GetComponent<Slot>();
            cardList.AddRange(script.cards);
            script.cards.Clear();
        }
        // Undealt center cards are collected too, so the stack gets back every card that
        // ShareCards placed.
        cardList.AddRange(ground.listCenter);
        ground.listCenter.Clear();
        
        StartCoroutine("IEGatherCards");
    }
    private IEnumerator IEGatherCards() {
        // Cards keep their GameObjects but take new identities from a fresh shuffle.
        cardData.Clear();
        cardData = CardFactory.Instance().GetShuffledCards();

        int nCount = 0;
        foreach (GameObject obj in cardList) {
            Card script = obj.GetComponent<Card>();
            script.Move(new Vector3(D.POS_CENTER_X, D.POS_CENTER_Y + (nCount * D.INT_CENTER_Y), 0f));
            script.ResetOrder(D.SORT_ORDER_GROUND + nCount);
            
            script.HideAllMarks();
            
            obj.transform.localScale = new Vector3(D.SCALE_FIELD, D.SCALE_FIELD, obj.transform.localScale.z);
			// Uses the stack position as the data index, so cardData must hold at least as many
			// entries as cardList or the cast index throws ArgumentOutOfRangeException.
			script.SetProperties((S_Card) cardData [nCount]);
            script.ResetRotation();
            nCount++;
			yield return new WaitForSeconds (0f);
        }
        
        // Short pause before LiftStack, whose completion calls StartAfterGather and then drops the
        // stack again.
        yield return new WaitForSeconds(0.2f);
        
        LiftStack();
    }

    void LiftStack()
    {
        // The tween completion chains into StartAfterGather, so the recycle and the next deal wait
        // for the lift to finish.
        LeanTween.move(gameObject, new Vector3(D.POS_CENTER_X, 5.6f, 0f), DataManager.mfTime).setSpeed(15).setEase(LeanTweenType.easeInQuint).setOnComplete(StartAfterGather);
    }

    void DropStack()
    {
        // DropEffect runs only after the stack reaches the center.
        LeanTween.move(gameObject, new Vector3(D.POS_CENTER_X, D.POS_CENTER_Y, 0f), DataManager.mfTime).setSpeed(15).setEase(LeanTweenType.easeInQuint).setOnComplete(DropEffect);
    }

    void DropEffect()
    {
        EffectManager.Instance.SpawnEffect(36, new Vector3(D.POS_CENTER_X, D.POS_CENTER_Y, 0f));

        // With countMilgi at 2, the extra effect index is 37 + 2 - 1 = 38, and dealing starts
        // after 1 second and not 0.5.
        if (countMilgi > 0)
        {
            EffectManager.Instance.SpawnEffect(37 + countMilgi - 1, Vector3.zero);
            Invoke("StartShare", 1f);
        }
        else
        {
            Invoke("StartShare", 0.5f);
        }
    }
    
    void StartShare()
    {
        StartCoroutine("ShareCards");
    }
    
    /// <summary>
    /// Deals four rounds of cards from the end of cardList: 4 to the field, 5 to each hand, 4 more
    /// to the field and 5 more to each hand, which makes 8 field cards and 10 per hand. The side
    /// whose turn it is decides which hand is dealt first.
    /// </summary>
    private IEnumerator ShareCards()
    {
        float shareInterval = 0.05f;
        if (IsUserTurn)
        {
            for (int i = 0; i < 4; i++)
            {
                // Each pass reads the last element and then removes it, so the stack shrinks from
                // the top; with too few cards the index becomes -1 and throws.
                GameObject objMove = (GameObject)cardList[cardList.Count - 1];
                ground.AddToFieldTemp(objMove);
                cardList.RemoveAt(cardList.Count - 1);
                SoundManager.Instance.PlayEffect(enumEffect.card_move);
                yield return new WaitForSeconds(shareInterval);
            }
            yield return new WaitForSeconds(0.2f);

            for (int i = 0; i < 5; i++)
            {
                GameObject objMove = (GameObject)cardList[cardList.Count - 1];
                enemy.AddCardToHand(objMove, D.DELAY_SHARE);
                cardList.RemoveAt(cardList.Count - 1);
                SoundManager.Instance.PlayEffect(enumEffect.card_move);
                yield return new WaitForSeconds(shareInterval);
            }
            yield return new WaitForSeconds(0.2f);

            for (int i = 0; i < 5; i++)
            {
                GameObject objMove = (GameObject)cardList[cardList.Count - 1];
                // User cards go in unsorted; a single SortHandSlot after the deal orders them.
                user.AddCardToHandNoSort(objMove, D.DELAY_SHARE);
                cardList.RemoveAt(cardList.Count - 1);
                SoundManager.Instance.PlayEffect(enumEffect.card_move);
                yield return new WaitForSeconds(shareInterval);
            }
            yield return new WaitForSeconds(0.2f);

            for (int i = 0; i < 4; i++)
            {
                GameObject objMove = (GameObject)cardList[cardList.Count - 1];
                ground.AddToFieldTemp(objMove);
                cardList.RemoveAt(cardList.Count - 1);
                SoundManager.Instance.PlayEffect(enumEffect.card_move);
                yield return new WaitForSeconds(shareInterval);
            }
            yield return new WaitForSeconds(0.2f);

            for (int i = 0; i < 5; i++)
            {
                GameObject objMove = (GameObject)cardList[cardList.Count - 1];
                enemy.AddCardToHand(objMove, D.DELAY_SHARE);
                cardList.RemoveAt(cardList.Count - 1);
                SoundManager.Instance.PlayEffect(enumEffect.card_move);
                yield return new WaitForSeconds(shareInterval);
            }
            yield return new WaitForSeconds(0.2f);

            for (int i = 0; i < 5; i++)
            {
                GameObject objMove = (GameObject)cardList[cardList.Count - 1];
                user.AddCardToHandNoSort(objMove, D.DELAY_SHARE);
                cardList.RemoveAt(cardList.Count - 1);
                SoundManager.Instance.PlayEffect(enumEffect.card_move);
                yield return new WaitForSeconds(shareInterval);
            }
            yield return new WaitForSeconds(0f);
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                GameObject objMove = (GameObject)cardList[cardList.Count - 1];
                ground.AddToFieldTemp(objMove);
                cardList.RemoveAt(cardList.Count - 1);
                SoundManager.Instance.PlayEffect(enumEffect.card_move);
                yield return new WaitForSeconds(shareInterval);
            }
            yield return new WaitForSeconds(0.2f);

            for (int i = 0; i < 5; i++)
            {
                GameObject objMove = (GameObject)cardList[cardList.Count - 1];
                user.AddCardToHandNoSort(objMove, D.DELAY_SHARE);
                cardList.RemoveAt(cardList.Count - 1);
                SoundManager.Instance.PlayEffect(enumEffect.card_move);
                yield return new WaitForSeconds(shareInterval);
            }
            yield return new WaitForSeconds(0.2f);

            for (int i = 0; i < 5; i++)
            {
                GameObject objMove = (GameObject)cardList[cardList.Count - 1];
                enemy.AddCardToHand(objMove, D.DELAY_SHARE);
                cardList.RemoveAt(cardList.Count - 1);
                SoundManager.Instance.PlayEffect(enumEffect.card_move);
                yield return new WaitForSeconds(shareInterval);
            }
            yield return new WaitForSeconds(0.2f);

            for (int i = 0; i < 4; i++)
            {
                GameObject objMove = (GameObject)cardList[cardList.Count - 1];
                ground.AddToFieldTemp(objMove);
                cardList.RemoveAt(cardList.Count - 1);
                SoundManager.Instance.PlayEffect(enumEffect.card_move);
                yield return new WaitForSeconds(shareInterval);
            }
            yield return new WaitForSeconds(0.2f);

            for (int i = 0; i < 5; i++)
            {
                GameObject objMove = (GameObject)cardList[cardList.Count - 1];
                user.AddCardToHandNoSort(objMove, D.DELAY_SHARE);
                cardList.RemoveAt(cardList.Count - 1);
                SoundManager.Instance.PlayEffect(enumEffect.card_move);
                yield return new WaitForSeconds(shareInterval);
            }
            yield return new WaitForSeconds(0f);

            for (int i = 0; i < 5; i++)
            {
                GameObject objMove = (GameObject)cardList[cardList.Count - 1];
                enemy.AddCardToHand(objMove, D.DELAY_SHARE);
                cardList.RemoveAt(cardList.Count - 1);
                SoundManager.Instance.PlayEffect(enumEffect.card_move);
                yield return new WaitForSeconds(shareInterval);
            }
            yield return new WaitForSeconds(0.2f);
        }

        // Lets the dealing moves finish before cards of the same month on the field are handled.
        yield return new WaitForSeconds(1f);

        ground.ShareForSameMonth();

        yield return new WaitForSeconds(0.1f);

        user.SortHandSlot();

        // 밑으로
        yield return new WaitForSeconds(1f);

        // Cards left after the 28 dealt go to the center in list order; clearing the list
        // afterwards keeps GatherCards from adding them twice.
        int nCount = cardList.Count;
        for (int i = 0; i < nCount; i++)
        {
            GameObject objMove = (GameObject)cardList[i];
            ground.AddCardToCenter(objMove);
        }
        cardList.Clear();

        // Last step of the deal.
        ground.CheckJoker();
    }

    private void SendBonusToUser(int _idx)
    {
        // Card data comes from the CardInfo tables at the same index, so _idx must be valid for
        // MONTH, KIND and SCORE.
        S_Card data = new S_Card(_idx, CardInfo.MONTH[_idx], CardInfo.KIND[_idx], CardInfo.SCORE[_idx]);
        GameObject card = Instantiate (pfCard, new Vector3 (D.POS_GIFT_X, D.POS_GIFT_Y, 0f), Quaternion.identity);
        Card script = card.GetComponent<Card>();
		script.SetProperties(data);
		script.ResetOrder(D.SORT_ORDER_GROUND);
        card.transform.localScale = new Vector3(D.SCALE_FIELD, D.SCALE_FIELD, card.transform.localScale.z);
        card.transform.parent = transform;
        card.tag = "Card";
        // The new card skips the stack and goes straight into the user's hand.
        user.AddCardToHand(card, D.DELAY_SHARE);
    }

    public void FlipUserHandCard()
    {
        // When any chongtong is found, its popup takes over and the turn does not start.
        if(CheckChongTong()) return;
        StartTurn();
    }

    /// <summary>
    /// Flips the user's hand and eaten cards and starts the turn without running CheckChongTong.
    /// </summary>
    public void FlipUserHandCardSaved()
    {
        user.FlipHandCard();
        user.FlipEatCard();
        StartTurn();
    }

    /// <summary>
    /// Checks the ground first, then the user, then the enemy, and stops at the first result other
    /// than -1.
    /// </summary>
    public bool CheckChongTong()
    {
        bCheckChongtong = true;

        int chong = ground.CheckChongTong();
        if(chong != -1)
        {
            // For a ground chongtong, the player whose turn it is becomes the winner.
            if(IsUserTurn)
            {
                IsUserWin = true;
                PopupManager.Instance.ShowChongtongGround(chong);
            }
            else
            {
                IsUserWin = false;
                EffectManager.Instance.SpawnEffect(13, Vector3.zero);
                // The 10L literal keeps the money product in long arithmetic.
                PopupManager.Instance.ShowResult(10, 1, 0, 10L * DataManager.Instance.GetStageMoney());
            }
            return true;
        }

        int userChong = user.CheckChongTong();
        if(userChong != -1)
        {
            PopupManager.Instance.ShowChongtongUser(userChong);
            return true;
        }

        int enemyChong = enemy.CheckChongTong();
        if(enemyChong != -1)
        {
            PopupManager.Instance.ShowChongtongEnemy(enemyChong);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Looks only at the player whose turn it is, and at most once until the flag is reset.
    /// </summary>
    public bool CheckChongTongInPlay()
    {
        if(bCheckChongtong) return false;
        
        bCheckChongtong = true;

        if (IsUserTurn)
        {
            int userChong = user.CheckChongTong();
            if (userChong != -1)
            {
                PopupManager.Instance.ShowChongtongUserInPlay(userChong);
                return true;
            }
        }
        else
        {
            int enemyChong = enemy.CheckChongTong();
            if (enemyChong != -1)
            {
                PopupManager.Instance.ShowChongtongEnemyInPlay(enemyChong);
                return true;
            }
        }

        return false;
    }

    public void StartTurn()
    {    
        // Sets the AI level and marks the user's hand on every turn start, whoever moves.
        DataManager.Instance.SetAILevel();
        user.CheckAndMarkHandCards();

        userInfo.RefreshInfo();
        enemyInfo.RefreshInfo();

        if (IsUserTurn) {
            user.ClearGetList ();
            userInfo.ShowTurnProcess();
            enemyInfo.HideTurnProcess();
            // Only the user's turn makes the hand touchable; the enemy turn disables it and runs
            // ComputeBrain.
            user.SetTouchableHand(true);
        }else {
            user.SetTouchableHand(false);
            enemyInfo.ShowTurnProcess();
            userInfo.HideTurnProcess();
            enemy.ClearGetList ();
            enemy.ComputeBrain();
        }
    }

    /// <summary>
    /// Whatever the name says, the popped ground card goes to the hand of whichever side's turn it
    /// is, and only the user's copy is made touchable.
    /// </summary>
    public void AddCardToUserHand() {
        GameObject obj = ground.PopCard();
        if (IsUserTurn) {
            Card script = obj.GetComponent<Card> ();
            script.IsTouchable = true;
            user.AddCardToHand (obj, D.DELAY_NORMAL);
        } else {
            enemy.AddCardToHand (obj, D.DELAY_NORMAL);
        }
    }

    public void MoveGetListToPlayer() {
        if (IsUserTurn) {
            user.MoveGetListToPlayer();
        } else {
            enemy.MoveGetListToPlayer();
        }
    }

    void PrintCardInfo(ArrayList _list)
    {
        int nCount = 0;
        foreach (GameObject obj in _list)
        {
            Card script = obj.GetComponent<Card>();
            Debug.Log("S > Month:Kind:Score (" + nCount + ") = " + script.Month + " : " + script.Kind + " : " + script.Score);
            nCount++;
        }
    }

    void LoadCardSprite()
    {
    }

    public Sprite GetCardSprite(int _idx)
    {
        return sprCards[_idx];
    }

    public Sprite GetBombSprite()
    {
        // Fixed index 51, so sprCards needs at least 52 entries.
        return sprCards[51];
    }

    public Sprite GetSprChar(int _idx)
    {
        return sprCharacter[_idx];
    }

    public Sprite GetSprSpecial(int _idx)
    {
        return sprSpecial[_idx];
    }

    public Sprite GetSprUser()
    {
        // Looks up the user sprite by the grade DataManager gives for the current user level.
        return sprUser[DataManager.Instance.GetGradeByLevel(DataManager.miUserLevel)];
    }


    /// <summary>
    /// Gives the card to the current player with the normal delay.
    /// </summary>
    public void AddCardToFirstOrder( GameObject card ) {
        if (IsUserTurn) {
            user.AddCard ( card, D.DELAY_NORMAL);
        } else {
            enemy.AddCard ( card, D.DELAY_NORMAL);
        }
    }

    public void ChangeTurn() {
        // The turn counter goes up on every switch, not only once per full round.
        countTurn++;

        // The hand is locked first and unlocked again only when the turn passes to the user.
        user.SetTouchableHand (false);
        ground.ClearLastAdded ();
        userInfo.RefreshInfo ();
        enemyInfo.RefreshInfo ();

        userInfo.HideGoBak();
        enemyInfo.HideGoBak();

        user.CheckAndMarkHandCards ();

        if (IsUserTurn) {
            IsUserTurn = false;
            enemy.ClearGetList ();
            // The enemy starts computing its move before the turn indicators are swapped.
            enemy.ComputeBrain();
            userInfo.HideTurnProcess();
            enemyInfo.ShowTurnProcess();
        } else {
            SoundManager.Instance.PlayEffect(enumEffect.myturn);
            IsUserTurn = true;
            user.ClearGetList ();
            user.SetTouchableHand (true);
            userInfo.ShowTurnProcess();
            enemyInfo.HideTurnProcess();
        }
    }

    public bool IsLastTurn()
    {
        // The game is on its last turn as soon as either hand is empty.
        if (Instance.user.slotHand.GetCount() > 0 && Instance.enemy.slotHand.GetCount() > 0) {
            return false;
        } else {
            return true;
        }
    }
}
