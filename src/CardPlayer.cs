using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One side of the table (scene objects "User" and "Enemy"): the hand, the taken cards by kind, the
/// score and the multipliers. The field side is done by Ground; this class plays a card from the
/// hand, takes the get list after the flip and settles go/stop. The computer's side (and the
/// user's in auto mode) picks its cards in ComputeBrain.
/// </summary>
public class CardPlayer : MonoBehaviour
{
	public Slot slotHand;
	public Slot slotTwenty;
	public Slot slotTen;
	public Slot slotFive;
	public Slot slotOne;
	public PiCounter piCounter;

	public int goCount { get; set; }
	public int shakeCount { get; set; }
	public int bbuckCount { get; set; }
	public int lastBBuckTurn { get; set; }
	public int winRowCount { get; set; }		// 연승, 판이 바뀌어도 유지

	public int totalScore { get; set; }
	public int score20 { get; set; }
	public int score10 { get; set; }
	public int score5 { get; set; }
	public int score1 { get; set; }
	public int scoreGodori { get; set; }
	public int scoreHongdan { get; set; }
	public int scoreChungdan { get; set; }
	public int scoreChodan { get; set; }

	public bool IsGodori { get; set; }
	public bool IsHongdan { get; set; }
	public bool IsChungdan { get; set; }
	public bool IsChodan { get; set; }
	public bool IsGodoriAlert { get; set; }
	public bool IsHongdanAlert { get; set; }
	public bool IsChungdanAlert { get; set; }
	public bool IsChodanAlert { get; set; }

	public int currentMultiple { get; set; }
	public long totalWinMoney { get; set; }
	public int multiGo { get; set; }
	public int multi20bak { get; set; }
	public int multiMungbak { get; set; }
	public int multiPibak { get; set; }
	public int multiShake { get; set; }
	public int multiBomb { get; set; }
	public int multiGobak { get; set; }
	public int multiNagari { get; set; }
	public int multiMilgi { get; set; }

	public int monthChongTong { get; set; }		// 총통 월, 없으면 -1
	public bool playWithChongtong { get; set; }
	public bool IsShake { get; set; }

	bool isEnemy;
	List<int> getList = new List<int>();	// 이번 턴에 가져갈 카드
	int stealCount;							// 이번 턴에 뺏을 피 장수
	int lastGoScore;						// 마지막 고 때의 점수
	bool isKukjinDone;						// 국진(32) 쌍피 선택은 한 판에 한 번
	bool isWaitingPick;						// 손패 선택을 기다리는 중
	GameObject currentCard;					// 낸 카드

	static readonly int[] SET_HONGDAN = { 1, 5, 9 };
	static readonly int[] SET_CHUNGDAN = { 21, 33, 37 };
	static readonly int[] SET_CHODAN = { 13, 17, 25 };
	static readonly int[] SET_GODORI = { 4, 12, 29 };

	PlayManager PM { get { return PlayManager.Instance; } }
	Ground ground { get { return PlayManager.Instance.ground; } }
	CardPlayer other { get { return PlayManager.Instance.GetOther(isEnemy); } }
	bool IsComputer { get { return isEnemy || PM.isAutoMode; } }

#region << 초기화 >>

	public void Init(bool _isEnemy)
	{
		isEnemy = _isEnemy;
		float y = isEnemy ? D.POS_OP_GET_Y : D.POS_USER_GET_Y;
		if (isEnemy) {
			SetSlot(slotHand, D.POS_OP_HAND_X, D.POS_OP_HAND_Y, 6, D.INT_OP_HAND_X, 0f, D.SCALE_OP_HAND, D.SORT_ORDER_HAND);
			SetSlot(slotTwenty, D.POS_OP_GET_20_X, y, 5, D.INT_GET_X, 0f, D.SCALE_GET, D.SORT_ORDER_GET);
			SetSlot(slotTen, D.POS_OP_GET_10_X, y, 10, D.INT_GET_X, 0f, D.SCALE_GET, D.SORT_ORDER_GET);
			SetSlot(slotFive, D.POS_OP_GET_5_X, y, 10, D.INT_GET_X, 0f, D.SCALE_GET, D.SORT_ORDER_GET);
			SetSlot(slotOne, D.POS_OP_GET_1_X, y, 12, D.INT_GET_X, -D.INT_GET_Y, D.SCALE_GET, D.SORT_ORDER_GET);
		} else {
			SetSlot(slotHand, D.POS_USER_HAND_X, D.POS_USER_HAND_Y, 6, D.INT_USER_HAND_X, D.INT_USER_HAND_Y, D.SCALE_USER_HAND, D.SORT_ORDER_HAND);
			SetSlot(slotTwenty, D.POS_USER_GET_20_X, y, 5, D.INT_GET_X, 0f, D.SCALE_GET, D.SORT_ORDER_GET);
			SetSlot(slotTen, D.POS_USER_GET_10_X, y, 10, D.INT_GET_X, 0f, D.SCALE_GET, D.SORT_ORDER_GET);
			SetSlot(slotFive, D.POS_USER_GET_5_X, y, 10, D.INT_GET_X, 0f, D.SCALE_GET, D.SORT_ORDER_GET);
			SetSlot(slotOne, D.POS_USER_GET_1_X, y, 12, D.INT_GET_X, D.INT_GET_Y, D.SCALE_GET, D.SORT_ORDER_GET);
		}
		ResetRound();
	}

	void SetSlot(Slot _slot, float _x, float _y, int _col, float _intX, float _intY, float _scale, int _order)
	{
		_slot.transform.position = new Vector3(_x, _y, 0f);
		_slot.Init(_col, _intX, _intY, _scale, _order, D.SLOT_ARR_HORIZONTAL, true, false, false);
	}

	/// <summary>
	/// Between rounds: PlayManager.GatherCards has already taken the cards out of the slots.
	/// </summary>
	public void Recycle()
	{
		slotHand.Recycle();
		slotTwenty.Recycle();
		slotTen.Recycle();
		slotFive.Recycle();
		slotOne.Recycle();
		ResetRound();
	}

	void ResetRound()
	{
		CancelInvoke();
		goCount = shakeCount = bbuckCount = 0;
		lastBBuckTurn = -1;
		totalScore = score20 = score10 = score5 = score1 = 0;
		scoreGodori = scoreHongdan = scoreChungdan = scoreChodan = 0;
		IsGodori = IsHongdan = IsChungdan = IsChodan = false;
		IsGodoriAlert = IsHongdanAlert = IsChungdanAlert = IsChodanAlert = false;
		currentMultiple = 1;
		totalWinMoney = 0;
		multiGo = multi20bak = multiMungbak = multiPibak = multiShake = multiBomb = multiGobak = multiNagari = multiMilgi = 1;
		monthChongTong = -1;
		playWithChongtong = false;
		IsShake = false;
		getList.Clear();
		stealCount = 0;
		lastGoScore = 0;
		isKukjinDone = false;
		isWaitingPick = false;
		currentCard = null;
		HidePiCounter();
	}

	public void HidePiCounter()
	{
		piCounter.UpdateCounter(0, 0f, 0f);
		piCounter.HideSelf();
	}

#endregion

#region << 손패 >>

	public void AddCardToHand(GameObject _card, float _delay)
	{
		Card c = _card.GetComponent<Card>();
		if (!isEnemy) c.Flip();
		slotHand.AddCard(_card, _delay);
	}

	public void AddCardToHandNoSort(GameObject _card, float _delay)
	{
		slotHand.AddCardNoSort(_card, _delay);
	}

	public void SortHandSlot()
	{
		slotHand.ArrangeCardsNoNext();
	}

	public int GetRemainCount()
	{
		return slotHand.GetCount();
	}

	/// <summary>
	/// Opening the user's hand is the start of the user's pick; in auto mode the computer picks.
	/// </summary>
	public void SetTouchableHand(bool _value)
	{
		isWaitingPick = _value;
		slotHand.SetTouchable(_value);
		if (_value && !isEnemy && PM.isAutoMode) {
			ComputeBrain();
		}
	}

	public void CheckAndMarkHandCards()
	{
		foreach (GameObject obj in slotHand.cards) {
			Card c = obj.GetComponent<Card>();
			c.HideAllMarks();
			if (c.Month == CardInfo.JOKER_MONTH || ground.CheckSameMonth(c.Month) > 0) c.MarkEnable();
		}
		slotHand.SetTrippleMark();
	}

	public void FlipHandCard()
	{
		if (!isEnemy) slotHand.FlipAll();
	}

	public void FlipEatCard()
	{
		slotTwenty.FlipAll();
		slotTen.FlipAll();
		slotFive.FlipAll();
		slotOne.FlipAll();
	}

	/// <summary>
	/// A month with all four cards in the hand, or -1.
	/// </summary>
	public int CheckChongTong()
	{
		monthChongTong = -1;
		for (int m = 1; m <= 12; m++) {
			if (slotHand.GetSameMonthCount(m) >= 4) {
				monthChongTong = m;
				break;
			}
		}
		return monthChongTong;
	}

	GameObject GetHandCard(int _idx)
	{
		foreach (GameObject obj in slotHand.cards) {
			if (obj.GetComponent<Card>().Index == _idx) return obj;
		}
		return null;
	}

#endregion

#region << 카드 내기 >>

	/// <summary>
	/// The user tapped a hand card (Card.CardSelected).
	/// </summary>
	public void SelectCard(int _idx)
	{
		if (!PM.IsUserTurn || !isWaitingPick) return;
		PlayCard(_idx);
	}

	void PlayCard(int _idx)
	{
		GameObject obj = GetHandCard(_idx);
		if (obj == null) return;
		isWaitingPick = false;
		slotHand.SetTouchable(false);
		Card card = obj.GetComponent<Card>();
		card.HideAllMarks();

		// 폭탄 뒤 빈 카드: 뒤집기만 한다.
		if (_idx == CardInfo.BOMB_CARD_INDEX) {
			slotHand.cards.Remove(obj);
			Destroy(obj);
			slotHand.ArrangeCardsNoNext();
			ground.FlipFromCenter();
			return;
		}

		// 보너스 카드: 가져가고 피 한 장 뺏고, 가운데서 한 장 더 받아 다시 낸다.
		if (card.Month == CardInfo.JOKER_MONTH) {
			slotHand.PopCardByIndex(_idx);
			AddCard(obj, D.DELAY_NORMAL);
			StealCard();
			Invoke("DrawAfterBonus", 0.5f);
			return;
		}

		int inHand = slotHand.GetSameMonthCount(card.Month);
		int onField = ground.CheckSameMonth(card.Month);
		int[] idxs = System.Array.FindAll(slotHand.GetSameMonthIndexies(card.Month), i => i >= 0);
		slotHand.PopCardByIndex(_idx);
		currentCard = obj;

		if (inHand >= 3 && onField == 0) {
			// 흔들기
			if (IsComputer) {
				IsShake = true;
				shakeCount++;
				if (inHand == 4) EffectManager.Instance.ShowShakeFour(idxs);
				else EffectManager.Instance.ShowShake(idxs);
				Invoke("AddWaitCardToGroundShake", 1.0f);
			} else if (inHand == 4) {
				PopupManager.Instance.ShowShakeUserFour(idxs);
			} else {
				PopupManager.Instance.ShowShakeUser(idxs);
			}
		} else if (inHand == 3 && onField == 1) {
			StartCoroutine(Bomb(card.Month, idxs));
		} else {
			RaiseCard(obj);
		}
	}

	void DrawAfterBonus()
	{
		if (ground.GetCenterCount() > 0) PM.AddCardToUserHand();
		if (isEnemy) {
			ComputeBrain();
		} else {
			CheckAndMarkHandCards();
			SetTouchableHand(true);
		}
	}

	/// <summary>
	/// Three in the hand and one on the field: all four are taken, one junk is stolen, two blank
	/// cards join the hand and the bomb multiple doubles.
	/// </summary>
	IEnumerator Bomb(int _month, int[] _idxs)
	{
		ground.AddAllCardToEat(_month);
		AddCountForSteal();
		multiBomb *= 2;

		int n = 0;
		foreach (int idx in _idxs) {
			AddToGetList(idx);
			GameObject obj = (idx == currentCard.GetComponent<Card>().Index) ? currentCard : slotHand.PopCardByIndex(idx);
			obj.GetComponent<Card>().IsTouchable = false;
			obj.GetComponent<Card>().ResetOrder(D.SORT_ORDER_MOVE);
			n++;
			if (n < 3) ground.AddBombCardByPlayerNoEffect(obj);
			else ground.AddBombCardByPlayer(obj);
			yield return new WaitForSeconds(0.1f);
		}

		for (int i = 0; i < 2; i++) {
			GameObject blank = Instantiate(PM.pfCard, slotHand.GetPosition(), Quaternion.identity);
			Card bc = blank.GetComponent<Card>();
			bc.SetProperties(CardFactory.Instance().MakeBlankCardData());
			bc.ResetOrder(D.SORT_ORDER_HAND);
			blank.transform.parent = PM.transform;
			blank.tag = "Card";
			AddCardToHand(blank, D.DELAY_NORMAL);
		}

		yield return new WaitForSeconds(1.0f);
		ground.FlipFromCenter();
	}

	/// <summary>
	/// The played card rises over its place on the field; Card then calls CheckFirst.
	/// </summary>
	void RaiseCard(GameObject _obj)
	{
		Card c = _obj.GetComponent<Card>();
		c.IsTouchable = false;
		c.ResetOrder(D.SORT_ORDER_MOVE);
		Vector3 pos = GetFieldPosition(c.Month);
		if (isEnemy) c.PutCardByEnemy(pos.x, pos.y, D.SCALE_MOVE);
		else c.PutCardByUser(pos, D.SCALE_MOVE);
	}

	Vector3 GetFieldPosition(int _month)
	{
		Slot s = GetFieldSlot(_month);
		if (s != null) return s.GetPosition();
		foreach (GameObject obj in ground.listSlot) {
			s = obj.GetComponent<Slot>();
			if (s.Month == 0) return s.GetPosition();
		}
		return new Vector3(D.POS_CENTER_X, D.POS_CENTER_Y, 0f);
	}

	/// <summary>
	/// Called by Card when the played card has risen: decides by the count of its month on the
	/// field.
	/// </summary>
	public void CheckFirst()
	{
		Card card = currentCard.GetComponent<Card>();
		int count = ground.CheckSameMonth(card.Month);
		int[] idxs = ground.GetSameMonthIndex(card.Month);

		if (count == 0) {
			ground.AddByPlayer(currentCard);
		} else if (count == 1) {
			AddToGetList(idxs[0]);
			AddToGetList(card.Index);
			ground.AddByPlayer(currentCard);
		} else if (count == 2) {
			bool alike = CardInfo.KIND[idxs[0]] == CardInfo.KIND[idxs[1]] && CardInfo.SCORE[idxs[0]] == CardInfo.SCORE[idxs[1]];
			// 컴퓨터는 선택 팝업에서 스스로 고른다(AutoSelect). 자동 진행 중인 사용자는 바로 고른다.
			if (alike || (IsComputer && !isEnemy)) {
				AddToGetList(alike ? idxs[0] : ChooseCard(idxs[0], idxs[1]));
				AddWaitCardToGround();
			} else {
				PopupManager.Instance.ShowSelectPop(idxs[0], idxs[1]);
			}
		} else {
			// 세 장 위에 내면 네 장 모두 먹고 피를 뺏는다. 내가 싼 뻑이면 한 장 더.
			ground.AddAllCardToEat(card.Month);
			AddToGetList(card.Index);
			AddCountForSteal();
			Slot slot = GetFieldSlot(card.Month);
			bool own = slot != null && (isEnemy ? slot.isBBuckByEnemy : slot.isBBuckByUser);
			if (own) AddCountForSteal();
			ground.AddByPlayerWithEvent(currentCard, (int)enumEffect.eat);
			if (slot != null) {
				slot.isBBuckByUser = false;
				slot.isBBuckByEnemy = false;
			}
		}
	}

	Slot GetFieldSlot(int _month)
	{
		foreach (GameObject obj in ground.listSlot) {
			Slot s = obj.GetComponent<Slot>();
			if (s.Month == _month && s.GetCount() > 0) return s;
		}
		return null;
	}

	/// <summary>
	/// After the choice of two (PSelectFirst): the played card goes down and takes the pick.
	/// </summary>
	public void AddWaitCardToGround()
	{
		AddToGetList(currentCard.GetComponent<Card>().Index);
		ground.AddByPlayer(currentCard);
	}

	/// <summary>
	/// After the choice of two for the flipped card (PSelectSecond).
	/// </summary>
	public void AddWaitCardToGroundAfterFlip()
	{
		ground.AddWaitCard();
	}

	/// <summary>
	/// After the shake question: the card is played as usual.
	/// </summary>
	public void AddWaitCardToGroundShake()
	{
		RaiseCard(currentCard);
	}

#endregion

#region << 가져가기 >>

	public void AddToGetList(int _idx)
	{
		if (_idx < 0 || getList.Contains(_idx)) return;
		getList.Add(_idx);
	}

	public void ClearGetList()
	{
		getList.Clear();
		stealCount = 0;
	}

	public void AddCountForSteal()
	{
		stealCount++;
	}

	/// <summary>
	/// A taken card goes to the slot of its kind (bonus cards are junk by kind).
	/// </summary>
	public void AddCard(GameObject _card, float _delay)
	{
		int kind = _card.GetComponent<Card>().Kind;
		AddCard(_card, kind == CardInfo.C_TWENTY ? slotTwenty : kind == CardInfo.C_TEN ? slotTen : kind == CardInfo.C_FIVE ? slotFive : slotOne, _delay);
	}

	// 뺏은 피는 (쌍피로 쓴 국진이라도) 피 자리로 간다.
	void AddCard(GameObject _card, Slot _slot, float _delay)
	{
		Card c = _card.GetComponent<Card>();
		c.IsTouchable = false;
		c.HideAllMarks();
		c.Flip();
		_slot.AddCard(_card, _delay);
	}

	public void MoveGetListToPlayer()
	{
		foreach (int idx in getList) {
			GameObject obj = ground.PopCardByIndex(idx);
			if (obj != null) AddCard(obj, D.DELAY_NORMAL);
		}

		int stolen = 0;
		for (int i = 0; i < stealCount; i++) {
			if (StealCard()) stolen++;
		}
		if (stolen > 0) EffectManager.Instance.SpawnEffect(stolen == 1 ? 51 : 52, Vector3.zero);

		ClearGetList();
		Invoke("DelayTurnCheck", 0.3f);
	}

	void DelayTurnCheck()
	{
		PM.TurnCheckProcess();
	}

	/// <summary>
	/// Takes one junk card from the other side, if it has any.
	/// </summary>
	public bool StealCard()
	{
		if (other.slotOne.GetCount() <= 0) return false;
		AddCard(other.slotOne.PopOneCard(), slotOne, D.DELAY_NORMAL);
		return true;
	}

	/// <summary>
	/// Skill: takes a card of the item's kind from the other side.
	/// </summary>
	public void StealCard(enumItem _item)
	{
		if (_item == enumItem.pi) {
			if (!StealCard()) return;
		} else {
			GameObject obj;
			if (_item == enumItem.gwang) obj = other.slotTwenty.GetCardByItem(enumItem.twenty);
			else if (_item == enumItem.godori) obj = other.slotTen.GetCardByItem(_item);
			else obj = other.slotFive.GetCardByItem(_item);
			if (obj == null) return;
			AddCard(obj, D.DELAY_NORMAL);
		}

		other.SetScore();
		SetScore();
		CheckState();
		CalcMoney();
		other.CheckState();
		other.CalcMoney();
		PM.userInfo.RefreshInfo();
		PM.enemyInfo.RefreshInfo();
	}

	public bool CheckExist(enumItem _item)
	{
		switch (_item) {
		case enumItem.gwang: return slotTwenty.GetCount() > 0;
		case enumItem.hongdan: return slotFive.CheckExistHongdan();
		case enumItem.chungdan: return slotFive.CheckExistChungdan();
		case enumItem.chodan: return slotFive.CheckExistChodan();
		case enumItem.godori: return slotTen.CheckExistGodori();
		case enumItem.pi: return slotOne.GetCount() > 0;
		}
		return false;
	}

	/// <summary>
	/// Card 32 taken as a ten may count as a double junk, once a round. False while the user is
	/// asked or the card is moving (both go on to TurnCheckProcess2).
	/// </summary>
	public bool CheckKunjin()
	{
		if (isKukjinDone || !slotTen.CheckExistIndex(CardInfo.C_KUKJIN)) return true;
		isKukjinDone = true;

		if (!IsComputer) {
			PopupManager.Instance.ShowSelect32();
			return false;
		}
		// 열끗으로 점수가 나거나 멍박을 노릴 만하면 열끗으로 둔다.
		if (slotTen.GetCount() >= 5) return true;
		// 열끗 자리로 가는 카드가 내려앉은 뒤에 옮긴다.
		Invoke("Move32ToPi", 1.0f);
		return false;
	}

	public void Move32ToPi()
	{
		slotOne.Add32CardToPi(slotTen.PopCardByIndex(CardInfo.C_KUKJIN));
	}

	public void SetScoreAndNext()
	{
		PM.TurnCheckProcess2();
	}

#endregion

#region << 점수 >>

	public void SetScore()
	{
		int cnt20 = slotTwenty.GetCount();
		int s20 = cnt20 >= 5 ? 15 : cnt20 == 4 ? 4 : cnt20 == 3 ? (slotTwenty.CheckExistIndex(44) ? 2 : 3) : 0;
		if (s20 > score20) AddEffect(s20 == 2 ? 15 : s20 == 3 ? 16 : s20 == 4 ? 17 : 18);
		score20 = s20;

		// 셋을 다 가지면 점수, 둘이면 비상
		(IsGodori, IsGodoriAlert, scoreGodori) = ScoreSet(slotTen, SET_GODORI, IsGodori, 22, 5);
		(IsHongdan, IsHongdanAlert, scoreHongdan) = ScoreSet(slotFive, SET_HONGDAN, IsHongdan, 19, 3);
		(IsChungdan, IsChungdanAlert, scoreChungdan) = ScoreSet(slotFive, SET_CHUNGDAN, IsChungdan, 20, 3);
		(IsChodan, IsChodanAlert, scoreChodan) = ScoreSet(slotFive, SET_CHODAN, IsChodan, 21, 3);

		int cnt10 = slotTen.GetCount();
		score10 = cnt10 >= 5 ? cnt10 - 4 : 0;
		int cnt5 = slotFive.GetCount();
		score5 = cnt5 >= 5 ? cnt5 - 4 : 0;
		int pi = slotOne.GetScore();
		score1 = pi >= 10 ? pi - 9 : 0;

		totalScore = score20 + scoreGodori + scoreHongdan + scoreChungdan + scoreChodan + score10 + score5 + score1;

		piCounter.UpdateCounter(pi, slotOne.GetCountPosX(), slotOne.GetCountPosY());
	}

	// 세트 하나: 새로 다 모으면 효과를 띄운다. (가졌는지, 비상인지, 점수)
	(bool, bool, int) ScoreSet(Slot _slot, int[] _set, bool _had, int _effect, int _score)
	{
		int n = CountOf(_slot, _set);
		if (n == 3 && !_had) AddEffect(_effect);
		return (n == 3, n == 2, n == 3 ? _score : 0);
	}

	void AddEffect(int _code)
	{
		EffectManager.Instance.AddToEffectList(_code);
		if (!isEnemy) EffectManager.Instance.AddToPopList(_code);
	}

	static int CountOf(Slot _slot, int[] _set)
	{
		int n = 0;
		foreach (int idx in _set) if (_slot.CheckExistIndex(idx)) n++;
		return n;
	}

	/// <summary>
	/// The bak marks this side would win with, shown on the other side's panel.
	/// </summary>
	public void CheckState()
	{
		PlayInfo info = PM.GetOtherInfo(isEnemy);
		int otherPi = other.slotOne.GetScore();

		multiPibak = (score1 > 0 && otherPi > 0 && otherPi < 6) ? 2 : 1;
		multi20bak = (score20 > 0 && other.slotTwenty.GetCount() == 0) ? 2 : 1;
		multiMungbak = slotTen.GetCount() >= 7 ? 2 : 1;
		multiGobak = other.goCount > 0 ? 2 : 1;

		if (multiPibak > 1) info.ShowPiBak(); else info.HidePiBak();
		if (multi20bak > 1) info.ShowGwangBak(); else info.HideGwangBak();
		if (multiMungbak > 1) info.ShowMungBak(); else info.HideMungBak();
		if (multiGobak > 1 && totalScore >= 7) info.ShowGoBak(); else info.HideGoBak();
	}

	/// <summary>
	/// currentMultiple and totalWinMoney = (totalScore + goCount) x currentMultiple x stage money.
	/// </summary>
	public void CalcMoney()
	{
		multiGo = goCount >= 3 ? U.GetPower(2, goCount - 2) : 1;
		multiShake = U.GetPower(2, shakeCount);
		multiNagari = U.GetPower(2, PM.countNagari);
		multiMilgi = U.GetPower(2, PM.countMilgi);
		currentMultiple = multiGo * multi20bak * multiMungbak * multiPibak * multiShake * multiBomb * multiGobak * multiNagari * multiMilgi;
		totalWinMoney = (long)(totalScore + goCount) * currentMultiple * DataManager.Instance.GetStageMoney();
	}

	/// <summary>
	/// After the turn: go/stop when the score reached 7 and passed the last go, nagari when both
	/// hands are empty, else the turn changes.
	/// </summary>
	public void CheckGoStop()
	{
		if (totalScore >= 7 && totalScore > lastGoScore) {
			lastGoScore = totalScore;
			if (GetRemainCount() == 0) {
				PopupManager.Instance.SetEvent(isEnemy ? ClickEvent.d_GOSTOP_STOP_OTHER : ClickEvent.d_GOSTOP_STOP_USER);
			} else if (isEnemy) {
				PopupManager.Instance.ShowGoStopOther();
			} else {
				PopupManager.Instance.ShowGoStop();
			}
			return;
		}

		if (PM.user.GetRemainCount() == 0 && PM.enemy.GetRemainCount() == 0) {
			PM.countNagari++;
			PopupManager.Instance.ShowNagari();
			return;
		}

		PM.ChangeTurn();
	}

	/// <summary>
	/// Stop: this side wins with all its multipliers.
	/// </summary>
	public void ShowResultPop()
	{
		PM.IsUserWin = !isEnemy;
		monthChongTong = other.monthChongTong = -1;	// 총통을 들고 계속 친 판도 점수로 끝난다
		CheckState();
		CalcMoney();
		PopupManager.Instance.ShowResult(totalScore, currentMultiple, goCount, totalWinMoney);
	}

#endregion

#region << 컴퓨터 >>

	/// <summary>
	/// The computer's turn (and the user's in auto mode): picks a hand card after a short wait.
	/// </summary>
	public void ComputeBrain()
	{
		if (!isEnemy && !isWaitingPick) return;
		isWaitingPick = true;
		slotHand.SetTouchable(false);
		CancelInvoke("Think");
		Invoke("Think", 0.5f);
	}

	void Think()
	{
		if (!isWaitingPick) return;
		if (!isEnemy && !PM.isAutoMode) {
			SetTouchableHand(PM.IsUserTurn);
			return;
		}
		PlayCard(PickCard());
	}

	/// <summary>
	/// Level 1 plays the first card that takes something; higher levels weigh what each card takes
	/// and what it keeps from the other side's sets. Else a shake, a blank or the cheapest card.
	/// </summary>
	int PickCard()
	{
		int best = -1;
		int bestValue = int.MinValue;
		foreach (GameObject obj in slotHand.cards) {
			Card c = obj.GetComponent<Card>();
			if (DataManager.miAILevel <= 1 && (c.Month == CardInfo.JOKER_MONTH || ground.CheckSameMonth(c.Month) > 0)) return c.Index;
			int v = EvaluateCard(c);
			if (v > bestValue) {
				bestValue = v;
				best = c.Index;
			}
		}
		return best;
	}

	int EvaluateCard(Card _c)
	{
		if (_c.Index == CardInfo.BOMB_CARD_INDEX) return 1;
		if (_c.Month == CardInfo.JOKER_MONTH) return 30;

		int[] field = ground.GetSameMonthIndex(_c.Month);
		int count = ground.CheckSameMonth(_c.Month);
		int inHand = slotHand.GetSameMonthCount(_c.Month);
		int mine = CardValue(_c.Index);

		if (count == 0) return inHand >= 3 ? 2 : -mine;
		if (count == 2) return mine + CardValue(ChooseCard(field[0], field[1]));

		int v = mine;
		for (int i = 0; i < count; i++) v += CardValue(field[i]);
		if (count == 3) v += 10;
		if (count == 1 && inHand == 3) {
			int[] idxs = slotHand.GetSameMonthIndexies(_c.Month);
			foreach (int idx in idxs) if (idx >= 0 && idx != _c.Index) v += CardValue(idx);
			v += 20;
		}
		return v;
	}

	/// <summary>
	/// The better of two field cards for this side (also the computer's pick in PSelectFirst and
	/// PSelectSecond).
	/// </summary>
	public int ChooseCard(int _idx1, int _idx2)
	{
		return CardValue(_idx2) > CardValue(_idx1) ? _idx2 : _idx1;
	}

	int CardValue(int _idx)
	{
		if (_idx < 0 || _idx >= CardInfo.TOTAL_CARDS) return 0;
		int v;
		switch (CardInfo.KIND[_idx]) {
		case CardInfo.C_TWENTY: v = _idx == 44 ? 14 : 20; break;
		case CardInfo.C_TEN: v = 8; break;
		case CardInfo.C_FIVE: v = 6; break;
		default: v = CardInfo.SCORE[_idx] * 3; break;
		}
		if (_idx == CardInfo.C_KUKJIN) v = 9;
		if (DataManager.miAILevel >= 2) v += SetBonus(this, _idx) + SetBonus(other, _idx);
		return v;
	}

	// 이 카드가 그 쪽의 셋(고도리, 단, 광)을 완성하거나 다가가게 하면 가산점
	static int SetBonus(CardPlayer _p, int _idx)
	{
		int v = 0;
		foreach (int[] set in new int[][] { SET_GODORI, SET_HONGDAN, SET_CHUNGDAN, SET_CHODAN }) {
			if (System.Array.IndexOf(set, _idx) < 0) continue;
			v += CountOf(set == SET_GODORI ? _p.slotTen : _p.slotFive, set) * 5;
		}
		if (CardInfo.GetIsTwenty(_idx)) v += _p.slotTwenty.GetCount() * 5;
		return v;
	}

#endregion
}
