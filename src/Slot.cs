/*
 * Keeps one pile of card GameObjects in cards, places them on screen and answers questions about
 * them. Init must run first: it captures startPos and creates the list. Month holds the month of
 * the last added card below JOKER_MONTH and is zeroed when the pile empties. Animated additions go
 * through actionList, a queue of enumActionSlot steps that SetNextAction pops and dispatches. Some
 * handlers call SetNextAction again and so chain the next step; others end the chain and leave the
 * rest of the queue waiting. Layout, sort-order cycling and many lookups on Card components fill
 * the rest.
 */
using UnityEngine;
using System;
using System.Collections;

public class Slot : MonoBehaviour {

    //! @~korean 슬롯의 위치
    Vector3 startPos;

    //! @~korean 정렬 대상 슬롯의 열 개수
    int colCount;

    //! @~korean 카드의 크기
    float scale;
    
    //! @~korean 카드의 Order in Layer
    int baseOrder;

    //! @~korean 2/3 배치
    int arrangeType;

    //! @~korean 카드 겹침방식
    bool isAutoSort;

    //! @~korean 카드 간격 자동여부
    bool isAutoInterval;

    //! @~korean 카드 자동 회전 여부
    public bool isAutoRotate;

    //! @~korean 디버깅을 위한 월표시용 변수
    public int MonthForDebug;

    /// <summary>
    /// Zeroed by Init, Reset, Recycle and ResetMonth. It keeps the last added month while any card
    /// remains, even after that card has left.
    /// </summary>
    public int Month { get; set; }
    
    //! @~korean 슬롯의 리스트
    public ArrayList cards;

    //! @~korean Bomb 승리 상대
    public bool isBBuckByUser = false;

    //! @~korean Bomb 승리 상대
    public bool isBBuckByEnemy = false;
    
    //! @~korean Action List
    ArrayList actionList;

    //! @~korean 현재 액션
    enumActionSlot actionState;

    //! @~korean 현재 카드
    GameObject currentCard;

    //! @~korean 카드 배치 간격
    float intervalX = 0.1f;
    /// <summary>
    /// The add methods and the non-horizontal layout subtract this from startPos.y. GetArrangePosY
    /// and GetTargetPosition add it.
    /// </summary>
    float intervalY = -0.1f;

    //! @~korean 이펙트 코드
    int effectCode;

    /// <summary>
    /// The queue exists from Awake, before any Init. The cards list does not exist until Init runs.
    /// </summary>
    void Awake () {
        actionList = new ArrayList();
    }

#region << ACTION >>

    //! @~korean 정렬하지 않고 우선 추가하자.
    public void Add32CardToPi(GameObject _card) {
        // Clears pending steps first. Add32Card calls SetNextAction itself, so CallNextTurnProcess
        // runs inside this same call without waiting for the card's move.
        this.currentCard = _card;
        actionList.Clear();
        actionList.Add(enumActionSlot.Add32);
        actionList.Add(enumActionSlot.CallNextTurnProcess);
        SetNextAction();
    }

    //! @~korean 이펙트를 보여주고 추가
    public void AddWithEffectWithNoCallback(GameObject _card, int effCode) {
        // The queue is cleared here. AddWithEffect does not advance it, so Arrange waits until
        // something resumes the queue.
        this.currentCard = _card;
        this.effectCode = effCode;
        actionList.Clear();
        actionList.Add(enumActionSlot.AddWithEffect);
        actionList.Add(enumActionSlot.Arrange);
        SetNextAction();
    }
    
    //! @~korean 상대덱에서 가져와서 필드에 깔기
    public void AddWithEffectWithCallback(GameObject _card, int effCode) {
        this.currentCard = _card;
        this.effectCode = effCode;
        // Unlike AddWithEffectWithNoCallback, the queue is not cleared. These three steps go after
        // any still pending.
        actionList.Add(enumActionSlot.AddWithEffectFromCenter);
        actionList.Add(enumActionSlot.Arrange);
        actionList.Add(enumActionSlot.CallMoveGetListToPlayer);
        SetNextAction();
    }

    //! @~korean 최초바닥깔기, 덱에서 가져와서 필드에 
    public void AddWithEffectWithCallbackFlip(GameObject _card, int effCode) {
        this.currentCard = _card;
        this.effectCode = effCode;
        // Also appends without clearing. CallFlip ends the chain by handing control to the ground
        // slot.
        actionList.Add(enumActionSlot.AddWithEffect);
        actionList.Add(enumActionSlot.Arrange);
        actionList.Add(enumActionSlot.CallFlip);
        SetNextAction();
    }

    //! @~korean 다음 액션을 실시하자
    void SetNextAction() {
        // Pops from the front, so steps run in the order they were added. With nothing queued the
        // state becomes Idle and nothing happens.
        if(actionList.Count > 0) {
            actionState = (enumActionSlot)actionList[0];
            actionList.RemoveAt(0);
        } else {
            actionState = enumActionSlot.Idle;
        }

        // The Add, Add32 and Arrange handlers call SetNextAction again, so a run of them completes
        // in one call. AddWithEffect, AddWithEffectFromCenter and the three Call steps stop the
        // chain.
        switch(actionState) {
        case enumActionSlot.Idle:
            break;
        case enumActionSlot.Add:
            AddDefault();
            break;
        case enumActionSlot.Add32:
            Add32Card();
            break;
        case enumActionSlot.AddWithEffectFromCenter:
            AddWithEffectOld();
            break;
        case enumActionSlot.AddWithEffect:
            AddWithEffect();
            break;
        case enumActionSlot.Arrange:
            ArrangeCards();
            break;
        case enumActionSlot.CallMoveGetListToPlayer:
            CallMoveGetListToPlayer();
            break;
        case enumActionSlot.CallFlip:
            CallFlip();
            break;
        case enumActionSlot.CallNextTurnProcess:
            CallNextTurnProcess();
            break;
        }
    }

    void CallMoveGetListToPlayer() {
        PlayManager.Instance.MoveGetListToPlayer();
    }

    //! @~korean 뒤집기 Action
    //! @~english A Method of FlipAction
    void CallFlip() {
        PlayManager.Instance.ground.FlipFromCenter();
    }

	//! @~ko Q매지막 주고 받고 나서, 턴 완료 행위
	void CallNextTurnProcess() {
		PlayManager.Instance.GetPlayer().SetScoreAndNext();
	}

#endregion    

    //! @~korean 슬롯의 초기화
    public void Init(int _col, float _intX, float _intY, float _scale, int _sortOrder, int _arrType, bool _autoSort, bool _autoInt) {
        // The position is read once here, so moving the slot later does not move where cards go.
        // Assigning a new list drops the old entries from tracking without destroying them.
        this.startPos = transform.position;
        this.cards = new ArrayList();
        this.cards.Clear();
        this.Month = 0;

        // colCount feeds integer division and modulo in the layout methods, so it must not be
        // zero.
        this.colCount = _col;
        this.intervalX = _intX;
        this.intervalY = _intY;
        this.scale = _scale;
        this.baseOrder = _sortOrder;
        this.arrangeType = _arrType;
        this.isAutoSort = _autoSort;
        this.isAutoInterval = _autoInt;
        this.isBBuckByUser = false;
        this.isBBuckByEnemy = false;
    }

    //! @~korean 슬롯의 초기화 _autoRot 존재버전
    public void Init(int _col, float _intX, float _intY, float _scale, int _sortOrder, int _arrType, bool _autoSort, bool _autoInt, bool _autoRot) {
        // Matches the other overload and also sets isAutoRotate. The shorter overload leaves
        // isAutoRotate as it was.
        this.startPos = transform.position;
        this.cards = new ArrayList();
        this.cards.Clear();
        this.Month = 0;

        this.colCount = _col;
        this.intervalX = _intX;
        this.intervalY = _intY;
        this.scale = _scale;
        this.baseOrder = _sortOrder;
        this.arrangeType = _arrType;
        this.isAutoSort = _autoSort;
        this.isAutoInterval = _autoInt;
        this.isAutoRotate = _autoRot;
        this.isBBuckByUser = false;
        this.isBBuckByEnemy = false;
    }

    //! @~korean 슬롯의 모든 카드를 제거한다.
    public void Reset() {
        // Destroys the card objects. Recycle only forgets them, so the caller keeps the objects.
        foreach (GameObject card in cards) {
            Destroy(card); 
        }
        cards.Clear();
        this.Month = 0;
        this.isBBuckByUser = false;
        this.isBBuckByEnemy = false;
    }

    public void Recycle() {
        cards.Clear();
        this.Month = 0;
        this.isBBuckByUser = false;
        this.isBBuckByEnemy = false;
    }

    //! @~korean 슬롯의 포지션을 반환한다.
    public Vector3 GetPosition() {
        return startPos;
    }

    //! @~korean 슬롯의 카드 갯수
    public int GetCount() {
        return cards.Count;
    }

    //! @~korean 슬롯의 끗 합계
    public int GetScore() {
        // Needs a Card component on every entry. An empty pile scores 0.
        int score = 0;
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            score += c.Score;
        }

        return score;
    }

    public int[] GetAllIndex() {
        // The array always has D.COUNT_GET_CARDS entries, filled from the front in list order. The
        // rest keep U.InitArray's value, and more cards than that length throw
        // IndexOutOfRangeException.
        int[] cardIndexies = new int[D.COUNT_GET_CARDS];
        U.InitArray(cardIndexies);

        int i = 0;
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            cardIndexies[i] = c.Index;
            ++i;
        }

        return cardIndexies;
    }

    //! @~korean 카드를 슬롯에 추가한다.
    public void AddCard(GameObject _card, float _delay) {
        Card c = _card.GetComponent<Card>();

        // Cards at or above JOKER_MONTH leave Month unchanged, so a joker never sets the pile's
        // month.
        if (c.Month < CardInfo.JOKER_MONTH) {
            this.Month = c.Month;
            this.MonthForDebug = this.Month;
        }

        cards.Add(_card);
        c.ResetOrder(D.SORT_ORDER_MOVE);
        // The card is sent to startPos itself. Any spread beyond that is left to
        // Card.MoveAndArrange, which gets this slot.
        c.MoveAndArrange(startPos, gameObject);
    }

    //! @~korean 카드를 슬롯에 추가한다. 앞면이면 돌려준다. 뒷면 겹치는 거지롱ㅋㅋ
    public void AddCardNoSort(GameObject _card, float _delay) {
        Card c = _card.GetComponent<Card>();

        c.Flip();

        if (c.Month < CardInfo.JOKER_MONTH) {
            this.Month = c.Month;
            this.MonthForDebug = this.Month;
        }

        cards.Add(_card);
        c.ResetOrder(D.SORT_ORDER_MOVE);
        c.MoveAndArrangeNoSort(startPos, gameObject);
    }

	//! @~ko 32카드
	public void Add32Card(){
        // Unlike the other add methods this does not touch Month. The card stays on the base row,
        // offset only in x.
        Card card = currentCard.GetComponent<Card>();
        Vector3 targetPos = new Vector3(GetAddPosX(), startPos.y, startPos.z);

        SoundManager.Instance.PlayEffect(enumEffect.card_move);
        cards.Add(currentCard);
        card.MoveAndArrange(targetPos, gameObject);
        SetNextAction();
	}

    //! @~korean 기본 액션, 점점 내려옴
    public void AddDefault() {
        Card card = currentCard.GetComponent<Card>();

        if (card.Month < CardInfo.JOKER_MONTH) {
            this.Month = card.Month;
            this.MonthForDebug = this.Month;
        }

        // Uses the count before the new card is added. With 2 cards held and intervalY 0.1, the
        // third lands at startPos.y - 0.2.
        Vector3 targetPos = new Vector3(GetAddPosX(), startPos.y - cards.Count * intervalY, startPos.z);
        cards.Add(currentCard);
        card.MoveAndArrange(targetPos, gameObject);
        SetNextAction();
    }

    //! @~korean 카드 추가 위치 반환
    public float GetAddPosX() {
        // The x offset is computed from the count before adding. Auto-sort: empty gives
        // startPos.x, otherwise Max(EAT_CARD_INT_MAX, intervalX * (count / colCount)) with integer
        // division; 5 cards, colCount 4, intervalX 0.1 gives 0.1 before the Max. Otherwise the
        // offset is count * intervalX, so 3 cards at 0.1 gives +0.3.
        float posX = startPos.x;
        if (isAutoSort) {
            if (cards.Count > 0) {
                posX += Mathf.Max(D.EAT_CARD_INT_MAX, intervalX * (cards.Count / colCount));
            }
        } else {
            posX += cards.Count * intervalX;
        }

        return posX;
    }

    //! @~korean 효과 액션
    void AddWithEffectOld() {
        // Same target as AddDefault. The move goes to PutToGroundEffectCallback with effectCode
        // and this slot, and the queue is not advanced here.
        Card card = currentCard.GetComponent<Card>();

        if (card.Month < CardInfo.JOKER_MONTH) {
            this.Month = card.Month;
            this.MonthForDebug = this.Month;
        }

        Vector3 targetPos = new Vector3(GetAddPosX(), startPos.y - cards.Count * intervalY, startPos.z);
        cards.Add(currentCard);
        card.PutToGroundEffectCallback(targetPos, D.SCALE_FIELD, gameObject, effectCode);
    }

    //! @~korean 효과 액션
    void AddWithEffect() {
        Card card = currentCard.GetComponent<Card>();

        if (card.Month < CardInfo.JOKER_MONTH) {
            this.Month = card.Month;
            this.MonthForDebug = this.Month;
        }

        float AddX = 0f;
        float AddY = 0f;

        // The start point is offset vertically by INTERVAL_MOVEUP_Y, negated on the user's turn.
        // Horizontally it uses INTERVAL_MOVEUP_X for slots at x <= 0 and its negation otherwise,
        // so slots either side of x = 0 get mirrored offsets.
        if(PlayManager.Instance.IsUserTurn) {
            AddY = -1*D.INTERVAL_MOVEUP_Y;
        } else {
            AddY = D.INTERVAL_MOVEUP_Y;
        }
        
        if(this.startPos.x <= 0f) {
            AddX = D.INTERVAL_MOVEUP_X;
        } else {
            AddX = -1*D.INTERVAL_MOVEUP_X;
        }

        Vector3 targetPos = new Vector3(GetAddPosX(), startPos.y - cards.Count * intervalY, startPos.z);
        // For example, target (1, 2, 0) on the user's turn in a slot with positive x starts at (1
        // - INTERVAL_MOVEUP_X, 2 - INTERVAL_MOVEUP_Y, 0).
        Vector3 startMovePos = new Vector3(targetPos.x + AddX, targetPos.y + AddY, targetPos.z);
        cards.Add(currentCard);
        if(PlayManager.Instance.IsUserTurn) {
            card.PutToGroundEffectCallbackUser(startMovePos, D.SCALE_MOVE, targetPos, D.SCALE_FIELD, gameObject, effectCode);
        } else {
            card.PutToGroundEffectCallbackEnemy(startMovePos, D.SCALE_MOVE, targetPos, D.SCALE_FIELD, gameObject, effectCode);
        }
    }

    //! @~korean 유저 턴용 덤프위치
    public void AddCardByPlayer(GameObject _card) {
        // Same target formula as AddDefault, but the action queue is left alone.
        Card c = _card.GetComponent<Card>();

        if (c.Month < CardInfo.JOKER_MONTH) {
            this.Month = c.Month;
            this.MonthForDebug = this.Month;
        }

        Vector3 targetPos = new Vector3(GetAddPosX(), startPos.y - cards.Count * intervalY, startPos.z);
        cards.Add(_card);
        c.PutToGroundByPlayer(targetPos, D.SCALE_FIELD, gameObject);
    }

    //! @~korean 모든 카드 뒤집기
    public void FlipAll() {
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            c.Flip();
        }
    }

    //! @~korean 카드 하나 나가기
    public GameObject PopCard() {
        // Takes the last card; the one-card branch gives the same result. The rest are not re-laid
        // out, and an empty pile throws at the index.
        GameObject card = null;

        if (cards.Count == 1) {
            card = (GameObject) cards[0];
            cards.Clear();
        } else {
            card = (GameObject) cards[cards.Count-1];
            cards.RemoveAt(cards.Count-1);
        }

        ResetMonth();
        
        return card;
    }

    public GameObject PopCardRandom() {
        GameObject card = null;
        int idx = 0;

        if (cards.Count == 1) {
            card = (GameObject) cards[0];
            cards.Clear();
        } else {
            // Range with int bounds excludes the max, so idx is a valid index 0..Count-1; an empty
            // list gets here and throws.
            idx = UnityEngine.Random.Range(0, cards.Count);
            card = (GameObject) cards[idx];
            cards.RemoveAt(idx);
            // Re-layout only matters when cards remain, which is why it sits in the multi-card
            // branch.
            ArrangeCardsNoNext();
        }

        ResetMonth();
        
        return card;
    }

    //! @~korean 하나 혹은 둘이 나가자.
    public GameObject PopOneCard() {
        // Prefers the first card with Score 1, then the first with Score 2, else the last card.
        // Scores [2, 1, 1] remove the card at position 1. Each loop breaks right after RemoveAt,
        // so enumeration never continues over the changed list. Only the fallback zeroes Month
        // when it empties the pile, and an empty pile throws there.
        GameObject card = null;

        int pos = 0;
        foreach (GameObject c in cards) {
            Card cd = c.GetComponent<Card>();
            if (cd.Score == 1) {
                card = c;
                cards.RemoveAt(pos);
                break;
            }

            ++pos;
        }

        if (card == null) {
            pos = 0;
            foreach (GameObject c in cards) {
                Card cd = c.GetComponent<Card>();
                if (cd.Score == 2) {
                    card = c;
                    cards.RemoveAt(pos);
                    break;
                }

                ++pos;
            }

            if (card == null) {
                card = (GameObject) cards[cards.Count-1];
                cards.RemoveAt(cards.Count-1);
                ArrangeCardsNoNext();

                if (cards.Count <= 0) {
                    this.Month = 0;
                }

                return card;
            }
            
            ArrangeCardsNoNext();
            return card;
        }

        ArrangeCardsNoNext();
        return card;
    }

    //! @~korean 카드 하나 나가기
    public GameObject PopCardByIndex(int _idx) {
        // Removes the first card whose Index equals _idx and re-lays out. With no match it returns
        // null and cards is unchanged.
        GameObject ret = null;
        int pos = 0;
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            if (c.Index == _idx) {
                ret = card;
                cards.RemoveAt(pos);
                ArrangeCardsNoNext();
                break;
            }
            ++pos;
        }

        ResetMonth();

        return ret;
    }

    //! @~korean 카드 하나 나가기
    public GameObject PopCardByMonth(int _month) {
        // After an auto-sorted arrange the list is in ascending Index order, so the first match is
        // then the lowest index of that month. Returns null when none matches.
        GameObject ret = null;
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            if (c.Month == _month) {
                ret = card;
                // Leaves the loop straight after Remove, so it never advances over the changed list;
                // ResetMonth still runs.
                cards.Remove(card);

                ArrangeCardsNoNext();
                break;
            }
        }

        ResetMonth();

        return ret;
    }

    //! @~korean 카드가 비어있으면 Month 리셋
    void ResetMonth() {
        if (cards.Count <= 0) {
            this.Month = 0;
        }
    }
    
    //! @~korean 조커 처리
    public GameObject PopJoker() {
        // A match returns before ResetMonth and without re-layout, so Month keeps its value.
        // ResetMonth runs only when no joker is found.
        GameObject ret = null;
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            if (c.Month == CardInfo.JOKER_MONTH) {
                ret = card;
                cards.Remove(card);
                return ret;
            }
        }

        ResetMonth();

        return ret;
    }

    //! @~korean 슬롯의 카드들을 정렬한다.
    public void ArrangeCards() {

        // With isAutoSort the list itself is reordered by ascending Card.Index, which the
        // positional pops then see.
        if (isAutoSort) {
            SortByIndex sorter = new SortByIndex();
            cards.Sort(sorter);
        }

        Vector3 pos;
        int i = 0;            
        foreach (GameObject card in cards) {
            if (D.SLOT_ARR_HORIZONTAL == arrangeType) {
                pos = new Vector3(GetArrangePosX(i), GetArrangePosY(i), card.transform.position.z);
            } else {
                // The non-horizontal layout uses only i % colCount, so card colCount lands on card
                // 0's spot. With colCount 3, card 4 shares card 1's position.
                pos = new Vector3(startPos.x + intervalX * (i % colCount), startPos.y - intervalY * (i % colCount), card.transform.position.z);
            }
            card.transform.position = pos;
            Card c = card.GetComponent<Card>();
            c.SetScale(scale);
            // Each card's z is kept, and sort order rises by list position from baseOrder.
            c.ResetOrder(baseOrder + i);
            i++;
        }
        // RepeatSort restarts rotation for the new list. SetNextAction then runs the next queued
        // step, which is why this version serves as the Arrange action.
        RepeatSort();
        SetNextAction();
    }

    //! @~korean 슬롯의 카드들을 정렬한다.
    public void ArrangeCardsNoNext() {

        // Same layout as ArrangeCards but it leaves the queue alone, so pop methods can call it
        // without consuming a queued step.
        if (isAutoSort) {
            SortByIndex sorter = new SortByIndex();
            cards.Sort(sorter);
        }

        Vector3 pos;
        int i = 0;            
        foreach (GameObject card in cards) {
            if (D.SLOT_ARR_HORIZONTAL == arrangeType) {
                pos = new Vector3(GetArrangePosX(i), GetArrangePosY(i), card.transform.position.z);
            } else {
                pos = new Vector3(startPos.x + intervalX * (i % colCount), startPos.y - intervalY * (i % colCount), card.transform.position.z);
            }
            card.transform.position = pos;
            Card c = card.GetComponent<Card>();
            c.SetScale(scale);
            c.ResetOrder(baseOrder + i);
            i++;
        }
        RepeatSort();
    }

    //! @~korean 슬롯의 카드들을 그대로 정렬한다. 쏠리붕 정렬
    public void ArrangeCardsNoSort() {
        // Keeps the current list order whatever isAutoSort says.
        Vector3 pos;
        int i = 0;            
        foreach (GameObject card in cards) {
            if (D.SLOT_ARR_HORIZONTAL == arrangeType) {
                pos = new Vector3(GetArrangePosX(i), GetArrangePosY(i), card.transform.position.z);
            } else {
                pos = new Vector3(startPos.x + intervalX * (i % colCount), startPos.y - intervalY * (i % colCount), card.transform.position.z);
            }
            card.transform.position = pos;
            Card c = card.GetComponent<Card>();
            c.SetScale(scale);
            c.ResetOrder(baseOrder + i);
            i++;
        }
        RepeatSort();
    }

    public void ArrangeForWaitUser() {
        Vector3 pos;
        int i = 0;            
        foreach (GameObject card in cards) {
            // One row at the user wait position, ordered by list position. startPos, colCount and
            // the slot's scale are ignored.
            pos = new Vector3(GetArrangeWaitPosX(i), D.POS_USER_HAND_WAIT_Y, card.transform.position.z);
            card.transform.position = pos;
            Card c = card.GetComponent<Card>();
            c.SetScale(D.SCALE_USER_HAND_WAIT);
            c.ResetOrder(baseOrder + i);
            c.HideAllMarks();
            i++;
        }
    }

    public void ArrangeForWaitUserAlpha() {
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            c.SetAlpha();
            c.HideAllMarks();
        }
    }

    public void ArrangeForPlayUserAlphaDefault() {
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            c.SetAlphaDefault();
        }
    }

    //! @~korean 슬롯의 카드들을 정렬한다.
    public void ArrangeForWaitEnemy() {
        Vector3 pos;
        int i = 0;            
        foreach (GameObject card in cards) {
            // Each card keeps its x and z. Only y, scale and order change.
            pos = new Vector3(card.transform.position.x, D.POS_OP_HAND_WAIT_Y, card.transform.position.z);
            card.transform.position = pos;
            Card c = card.GetComponent<Card>();
            c.SetScale(D.SCALE_OP_HAND_WAIT);
            c.ResetOrder(baseOrder + i);
            i++;
        }
    }

    //! @~korean 카드 이펙트효과용 자동회전
    public void AutoRotation(GameObject obj) {
        if (!isAutoRotate) return;

        // The angle is a random value from -15 to 15 degrees about z and replaces any existing
        // rotation.
        Quaternion qtn  = Quaternion.AngleAxis(UnityEngine.Random.Range(-15f, 15f), Vector3.forward);            
        obj.transform.rotation = qtn;
    }

    //! @~korean 반복적인 정렬을 시도한다.
    public void RepeatSort() {
        if (!isAutoRotate) return;

        // Cancelling first keeps repeated arranges from stacking timers. With one card or none,
        // any running cycle simply stops.
        CancelInvoke("ChangeOrder");

        if (cards.Count > 1) {
            // ChangeOrder first runs after 2 seconds, then every second.
            InvokeRepeating("ChangeOrder", 2, 1);
        }
    }

    //! @~korean layer 이용해 정렬 변경
    void ChangeOrder() {
        // Reads every card's sort order, rotates the values one place and writes them back. Orders
        // [10, 11, 12] become [12, 10, 11], so the orders cycle among the cards each tick.
        int i = 0;
        int[] orderArray = new int[cards.Count];

        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            orderArray[i] = c.GetSortOrder();
            i++;
        }

        i = 0;

        orderArray = ShiftRight(orderArray);

        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            c.ResetOrder(orderArray[i]);
            i++;
        }
    }

    public int[] ShiftRight(int[] arr) {
        // Element i goes to i + 1 and the last wraps to 0. An empty array comes back empty, since
        // the loop and its modulo never run.
        int[] newArr = new int[arr.Length];

        for (int i = 0; i < arr.Length; i++ ) {
            newArr[(i+1) % newArr.Length] = arr[i];
        }

        return newArr;
    }

    //! @~korean 카드 정렬 시 카드의 위치를 반환한다. 가로형
    public float GetArrangePosX(int _idx) {
        // The column is _idx % colCount. With isAutoInterval the step is Min(EAT_CARD_INT_MAX,
        // intervalX / count), so spacing tightens as the pile grows. With intervalX 1.0 and 5
        // cards the step is 0.2 unless capped, so card 3 sits at startPos.x + 0.6 when colCount
        // exceeds 3.
        float posX = startPos.x;
        if (isAutoInterval) {
            if (cards.Count > 0) {
                posX += (_idx % colCount) * Mathf.Min(D.EAT_CARD_INT_MAX, intervalX/cards.Count);
            }
        } else {
            posX += intervalX * (_idx % colCount);
        }
        return posX;
    }

    //! @~korean 카드 정렬 시 카드의 위치를 반환한다. 가로형
    public float GetArrangePosY(int _idx) {
        // The row is _idx / colCount and depth is the last card's row. A depth of 0 divides by 1
        // instead. With colCount 5 and 12 cards, depth is 2 and card 7 is in row 1, so the auto y
        // is startPos.y + Min(intervalY, EAT_CARD_MAX_HEIGHT / 2).
        float posY = startPos.y;
        int depth = (cards.Count - 1) / colCount;
        int insertAt = _idx / colCount;
        float posY_interval = Mathf.Min(intervalY, D.EAT_CARD_MAX_HEIGHT / (depth > 0 ? depth : 1) );
        if (isAutoInterval) {        
            posY += insertAt * posY_interval;
        } else {
            posY += intervalY * insertAt;
        }
        return posY;
    }

    /// <summary>
    /// Always uses the capped auto-interval step, whatever isAutoInterval is set to.
    /// </summary>
    public float GetLastCardPosY() {
        float posY = startPos.y;
        int depth = (cards.Count - 1) / colCount;
        float posY_interval = Mathf.Min(intervalY, D.EAT_CARD_MAX_HEIGHT / (depth > 0 ? depth : 1) );
        return posY + depth * posY_interval;
    }

    //! @~korean 카드 정렬 시 카드의 위치를 반환한다. 가로 대기중
    public float GetArrangeWaitPosX(int _idx) {
        float posX = D.POS_USER_HAND_WAIT_X;
        posX += _idx * D.POS_USER_HAND_WAIT_INT_X;
        return posX;
    }

    //! @~korean 카운트 텍스트 위치
    public float GetCountPosX() {
        // Offsets the count label from the last card's arranged x.
        return GetArrangePosX(cards.Count - 1) + D.POS_USER_ONE_COUNT_X;
    }

    //! @~korean 카운트 텍스트 위치
    public float GetCountPosY() {
        // An empty pile gives 0 without consulting the layout.
        if (cards.Count <= 0) return 0f;
        return GetLastCardPosY() + D.POS_USER_ONE_COUNT_Y;
    }

    //! @~korean 슬롯의 모든 카드에 터치 가능상태를 부여한다.
    public void SetTouchable(bool _value) {
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            c.IsTouchable = _value;
        }
    }

    //! @~korean 슬롯의 트리플 검사
    public void SetTrippleMark() {
        // Marks every card whose month appears exactly three times. IsBomb is never cleared here,
        // so earlier marks persist.
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            if (CheckTripple(c.Month)) {
                c.IsBomb = true;
            }
        }
    }

    //! @~korean 트리플 검사
    public bool CheckTripple(int _month) {
        // Needs exactly three: a month held four times returns false.
        int cnt = 0;
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            if (c.Month == _month) {
                cnt++;
            }
        }

        if (cnt == 3) return true;
        return false;
    }

    //! @~korean 한턴에 4장 끷이나 완료해야 하는 겜드 처리
    public int CheckChongTong() {
        // Counts runs of consecutive equal months in list order, so four cards of a month count
        // only when adjacent. Months [1, 3, 3, 3, 3, 5] break on the fourth 3 and return 3. Months
        // [3, 1, 3, 3, 3] return -1.
        int cnt = 0;
        int preMonth = -1;
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();

            if (preMonth != c.Month) {
                preMonth = c.Month;
                cnt = 1;
            } else if (preMonth == c.Month) {
                cnt++;

                if (cnt > 3) break;
            }
        }

        if (cnt > 3) {
            return preMonth;
        }
        return -1;
    }

    /// <summary>
    /// Only the first card with Index _idx is checked. False when it is absent or is not a joker.
    /// </summary>
    public bool CheckJoker(int _idx) {
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            if (c.Index == _idx) {
                if (c.Month == CardInfo.JOKER_MONTH) return true;
                else return false;
            }
        }
        return false;
    }

    public bool CheckExistJoker() {
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            if (c.Month == CardInfo.JOKER_MONTH) return true;
        }
        return false;
    }

    /// <summary>
    /// Like the three checks after it, this returns true on the first card whose Index passes the
    /// CardInfo test. An empty pile gives false.
    /// </summary>
    public bool CheckExistGodori() {
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            if (CardInfo.GetIsGodori(c.Index)) return true;
        }
        return false;
    }

    public bool CheckExistHongdan() {
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            if (CardInfo.GetIsHongdan(c.Index)) return true;
        }
        return false;
    }

    public bool CheckExistChungdan() {
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            if (CardInfo.GetIsChungdan(c.Index)) return true;
        }
        return false;
    }

    public bool CheckExistChodan() {
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            if (CardInfo.GetIsChodan(c.Index)) return true;
        }
        return false;
    }

    //! @~ko 패 뒤적일 때 찾는 카드.
    public GameObject GetCardByItem(enumItem _item) {
        // Removes and returns the first card passing the test for _item, leaving the loop at once.
        // Other enumItem values or no match return null, and the rest are re-laid out either way.
        GameObject ret = null;

        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            if (_item == enumItem.twenty) {
                if (CardInfo.GetIsTwenty(c.Index)) {
                    ret = card;
                    cards.Remove(card);
                    break;
                }
            } else if (_item == enumItem.hongdan) {
                if (CardInfo.GetIsHongdan(c.Index)) {
                    ret = card;
                    cards.Remove(card);
                    break;
                }
            } else if (_item == enumItem.chungdan) {
                if (CardInfo.GetIsChungdan(c.Index)) {
                    ret = card;
                    cards.Remove(card);
                    break;
                }
            } else if (_item == enumItem.chodan) {
                if (CardInfo.GetIsChodan(c.Index)) {
                    ret = card;
                    cards.Remove(card);
                    break;
                }
            } else if (_item == enumItem.godori) {
                if (CardInfo.GetIsGodori(c.Index)) {
                    ret = card;
                    cards.Remove(card);
                    break;
                }
            } 
        }

        ArrangeCardsNoNext();

        return ret;
    }

    //! @~korean 슬롯에 있는 같은 월의 카드 갯수를 반환한다.
    public int GetSameMonthCount(int _month) {
        int sameMonthCount = 0;
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            // Cards of month C_BLANK never count, so asking for C_BLANK always yields 0.
            if (c.Month == _month && c.Month != CardInfo.C_BLANK) {
                sameMonthCount++;
            }
        }

        return sameMonthCount;
    }

    //! @~korean 슬롯의 같은 월 카드 인덱스 반환
    public int[] GetSameMonthIndexies(int _month) {
        // Fixed length D.COUNT_GET_CARDS, filled from the front with matching indexes in list
        // order. The rest keep U.InitArray's value, and too many matches throw.
        int[] sameIndexies = new int[D.COUNT_GET_CARDS];
        U.InitArray(sameIndexies);

        int i = 0;
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            if (_month == c.Month && c.Month != CardInfo.C_BLANK) {
                sameIndexies[i] = c.Index;
                i++;
            }
        }

        return sameIndexies;
    }

    //! @~korean 광날 때 카드 목적위치
    public Vector3 GetTargetPosition() {
        // Steps diagonally from startPos by one interval per card held. With 2 cards and intervals
        // (0.1, -0.1) it returns startPos + (0.2, -0.2).
        return new Vector3(startPos.x+intervalX*GetCount(), startPos.y+intervalY*GetCount(), startPos.z);
    }

    //! @~korean 랜덤 인덱스 반환
    public int GetRandomIndex() {
        // Returns the chosen card's Index, not its list position. An empty pile throws.
        int idx = UnityEngine.Random.Range(0, cards.Count);
        int retIdx = 0;
        Card c = ((GameObject)cards[idx]).GetComponent<Card>();
        retIdx = c.Index;
        return retIdx;
    }

    public void PrintSlotInfo() {
        int i = 0;
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            i++;
        }
    }

    //! @~korean 상대덱이나 필드에 폭탄만 있는지 여부
    public bool CheckAllIsBomb() {
        // Also true for an empty pile, since the loop never runs.
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            if (CardInfo.BOMB_CARD_INDEX != c.Index) {
                return false;
            }
        }

        return true;
    }

    //! @~korean 슬롯의 맨 뒤에 카드 제거
    public void RemoveLastCard() {
        // Destroys the card instead of returning it. An empty pile throws.
        int lastIdx = cards.Count - 1;
        GameObject card = (GameObject)cards[lastIdx];
        cards.RemoveAt(lastIdx);
        Destroy(card);

        ArrangeCardsNoNext();
        ResetMonth();
    }

    //! @~korean 슬롯의 인덱스 0 카드 제거
    public void RemoveBlankCard() {
        // Matches are collected first, because removing from cards inside its own foreach would
        // make the ArrayList enumerator throw. No re-layout or Month reset follows.
        ArrayList removeList = new ArrayList();
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            if (c.Index == CardInfo.BOMB_CARD_INDEX) {
                removeList.Add(card);
            }
        }

        foreach (GameObject card in removeList) {
            cards.Remove(card);
            Destroy(card);
        }        
    }

    public bool CheckExistIndex(int _idx) {
        foreach (GameObject card in cards) {
            Card c = card.GetComponent<Card>();
            if (c.Index == _idx) {
                return true;
            }
        }

        return false;
    }

    //! @~korean 소팅
    class SortByIndex : System.Collections.IComparer {
        /// <summary>
        /// Ascending Card.Index. ArrayList.Sort is not stable, so equal indexes may come out in
        /// either order.
        /// </summary>
        int System.Collections.IComparer.Compare(System.Object x, System.Object y) {
            Card cardX = ((GameObject) x).GetComponent<Card>();
            Card cardY = ((GameObject) y).GetComponent<Card>();

            if (cardX.Index > cardY.Index) {
                return 1;
            } else if (cardX.Index < cardY.Index) {
                return -1;
            } else {
                return 0;
            }
        }
    }

}
