/*
 * Keeps the play field: a fixed row of Slot objects in listSlot, a draw pile in listCenter that is
 * always taken from its end, and a temporary row in listTemp. Cards reach a slot by month, or else
 * the first slot whose Month is 0. A move goes through AddByPlayer, which records lastAddedMonth
 * and calls FlipFromCenter to pop the next pile card into currentCard. MoveToGroundAfterFlip then
 * either hands a joker to the player or runs AddByFlip, which compares the flipped card's slot
 * with lastAddedMonth to choose an effect and fill the player's get list. Init must run first,
 * since it creates the lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ground : MonoBehaviour
{
	/// <summary>
	/// Prefab instantiated once for each field position in Init.
	/// </summary>
	public GameObject pfSlot;
	[HideInInspector]
	public ArrayList listSlot;
	[HideInInspector]
	public ArrayList listCenter;
	private ArrayList listTemp;
	/// <summary>
	/// Month of the card the moving player last put on the field, 0 when none; AddByFlip checks
	/// whether the flipped card lands in that same slot.
	/// </summary>
	private int lastAddedMonth;
	private GameObject cbTarget;
	private string cbMethod;
	/// <summary>
	/// Card last popped from the pile by FlipFromCenter; AddWaitCard, AddByFlip and
	/// MoveToGroundAfterFlip all act on it, so FlipFromCenter must run before them.
	/// </summary>
	private GameObject currentCard;

	public void Init()
	{
		listSlot = new ArrayList();
		listCenter = new ArrayList();
		listTemp = new ArrayList();

		// Each slot is parented to this object and placed at the matching entry of D.POS_FIELD_X
		// and D.POS_FIELD_Y, so those arrays need at least D.BASIC_CARD_KIND entries.
		for (int i = 0; i < D.BASIC_CARD_KIND; i++) {
			var slot = Instantiate(pfSlot, new Vector3(D.POS_FIELD_X[i], D.POS_FIELD_Y[i], 0), Quaternion.identity);
			slot.transform.parent = transform;
			var _slot = slot.GetComponent<Slot>();
			_slot.Init(4, 0.1f, 0.14f, D.SCALE_FIELD, D.SORT_ORDER_GROUND, D.SLOT_ARR_VERTICAL, false, false, true);
			listSlot.Add(slot);
		}
	}

	/// <summary>
	/// Empties every slot and destroys all pile and temp card objects, unlike Recycle, which only
	/// forgets them.
	/// </summary>
	public void Reset()
	{
		lastAddedMonth = 0;
		
		foreach (GameObject slot in listSlot) {
			var _slot = slot.GetComponent<Slot>();
			_slot.Reset();
		}

		foreach (GameObject card in listCenter) {
			Destroy(card);
		}
		listCenter.Clear();

		foreach (GameObject card in listTemp) {
			Destroy(card);
		}
		listTemp.Clear();
	}

	/// <summary>
	/// Clears the slots and both lists like Reset, but without destroying the card objects, so they
	/// stay in the scene.
	/// </summary>
	public void Recycle()
	{
		lastAddedMonth = 0;
		foreach (GameObject slot in listSlot) {
			var _slot = slot.GetComponent<Slot>();
			_slot.Reset();
		}

		listCenter.Clear();


		listTemp.Clear();
	}

	public ArrayList GetCenterList()
	{
		return listCenter;
	}

	public int GetCenterCount()
	{
		return listCenter.Count;
	}

	/// <summary>
	/// True only when every pile card is a joker; an empty pile also yields true, a case
	/// CheckLastOrRemainBonus handles before calling this.
	/// </summary>
	public bool CheckAllIsBonus()
	{
		foreach (GameObject obj in listCenter) {
			var card = obj.GetComponent<Card>();
			if(card.Month != CardInfo.JOKER_MONTH)
			{
				return false;
			}
		}

		return true;
	}

	public void ClearLastAdded()
	{
		lastAddedMonth = 0;
	}

	//* 단순 배치
	public void AddToFieldSlot(GameObject obj)
	{
		// A card joins the slot already holding its month, or else the first empty slot in list
		// order; if neither exists the card is flipped but placed nowhere.
		var card = obj.GetComponent<Card>();
		card.Flip();
		foreach(GameObject slotObj in listSlot)
		{
			var slot = slotObj.GetComponent<Slot>();
			if(slot.Month == card.Month)
			{
				slot.AddCard(obj, D.DELAY_NORMAL);
				return;
			}
		}

		foreach (GameObject slotObj in listSlot) {
			var slot = slotObj.GetComponent<Slot>();
			if (slot.Month == 0) {
				slot.AddCard(obj, D.DELAY_NORMAL);
				return;
			}
		}
	}

	//* 같은 달 분배에서 사용
	public void AddToFieldTemp(GameObject obj)
	{
		var card = obj.GetComponent<Card>();
		card.Flip();
		// The n-th temp card, counted from 0, goes to field position n (the third card to
		// D.POS_FIELD_X[2]); it stays out of any slot until ShareForSameMonth.
		var count = listTemp.Count;
		listTemp.Add(obj);
		obj.transform.position = new Vector3(D.POS_FIELD_X[count], D.POS_FIELD_Y[count], 0);
	}

	public void ShareForSameMonth()
	{
		SoundManager.Instance.PlayEffect(enumEffect.card_arrange);
		// Each temp card goes through AddToFieldSlot, so cards of one month pile into one slot.
		foreach (GameObject card in listTemp) {
			AddToFieldSlot(card);
		}

		listCenter.Clear();
	}

	/// <summary>
	/// Puts the card into the slot at position _idx whatever its month; _idx must lie within
	/// listSlot.
	/// </summary>
	public void AddToFieldSlot(GameObject obj, int _idx)
	{
		var card = obj.GetComponent<Card>();
		card.Flip();

		var slotObj = (GameObject)listSlot[_idx];
		var slot = slotObj.GetComponent<Slot>();
		slot.AddCard(obj, D.DELAY_NORMAL);
	}

	public GameObject GetObject()
	{
		return gameObject;
	}

	/// <summary>
	/// Picks a slot the same way as AddToFieldSlot, but also sets lastAddedMonth and plays an
	/// effect. If the matching slot already holds 3 cards, the effect is ppuk when that slot's flag
	/// for the side now moving is set, and jaPpuk otherwise. In every other case effCode is used.
	/// </summary>
	public void AddByPlayerWithEvent(GameObject obj, int effCode)
	{
		var card = obj.GetComponent<Card>();
		foreach (GameObject slotObj in listSlot) {
			var slot = slotObj.GetComponent<Slot>();
			if (slot.Month == card.Month) {
				lastAddedMonth = card.Month;
				if (slot.GetCount() == 3) {
					if (slot.isBBuckByUser && PlayManager.Instance.IsUserTurn) {
						slot.AddWithEffectWithCallbackFlip(obj, (int)enumEffect.ppuk);
					} else if (slot.isBBuckByEnemy && !PlayManager.Instance.IsUserTurn) {
						slot.AddWithEffectWithCallbackFlip(obj, (int)enumEffect.ppuk);
					} else {
						slot.AddWithEffectWithCallbackFlip(obj, (int)enumEffect.jaPpuk);
					}
					
				} else {
					slot.AddWithEffectWithCallbackFlip(obj, effCode);
				}
				return;
			}
		}

		foreach (GameObject slotObj in listSlot) {
			var slot = slotObj.GetComponent<Slot>();
			if (slot.Month == 0) {
				lastAddedMonth = card.Month;
				slot.AddWithEffectWithCallbackFlip(obj, effCode);
				return;
			}
		}
	}

	/// <summary>
	/// Places the played card and then pops the next pile card through FlipFromCenter.
	/// lastAddedMonth is set first so the later AddByFlip can compare months. If no slot matches
	/// and none is empty, nothing is placed and no flip happens.
	/// </summary>
	public void AddByPlayer(GameObject obj)
	{
		var card = obj.GetComponent<Card>();
		card.Flip();
		foreach (GameObject slotObj in listSlot) {
			var slot = slotObj.GetComponent<Slot>();
			if (slot.Month == card.Month) {
				slot.AddCardByPlayer(obj);
				lastAddedMonth = card.Month;
				FlipFromCenter();
				return;
			}
		}

		foreach (GameObject slotObj in listSlot) {
			var slot = slotObj.GetComponent<Slot>();
			if (slot.Month == 0) {
				slot.AddCardByPlayer(obj);
				lastAddedMonth = card.Month;
				FlipFromCenter();
				return;
			}
		}
	}

	/// <summary>
	/// Uses only a slot already holding the card's month; with no such slot the card is flipped but
	/// not placed. It does not flip a pile card.
	/// </summary>
	public void AddBombCardByPlayer(GameObject obj)
	{
		var card = obj.GetComponent<Card>();
		card.Flip();
		foreach (GameObject slotObj in listSlot) {
			var slot = slotObj.GetComponent<Slot>();
			if (slot.Month == card.Month) {
				slot.AddWithEffectWithNoCallback(obj, (int)enumEffect.steal);
				lastAddedMonth = card.Month;
				return;
			}
		}
	}

	/// <summary>
	/// Same as AddBombCardByPlayer, but with the eat effect instead of steal.
	/// </summary>
	public void AddBombCardByPlayerNoEffect(GameObject obj)
	{
		var card = obj.GetComponent<Card>();
		card.Flip();
		foreach (GameObject slotObj in listSlot) {
			var slot = slotObj.GetComponent<Slot>();
			if (slot.Month == card.Month) {
				slot.AddWithEffectWithNoCallback(obj, (int)enumEffect.eat);
				lastAddedMonth = card.Month;
				return;
			}
		}
	}

	public void AddWaitCard()
	{
		// Adds currentCard to its month's slot with the eat effect; nothing happens when no slot
		// has that month.
		var card = currentCard.GetComponent<Card>();
		foreach (GameObject slotObj in listSlot) {
			var slot = slotObj.GetComponent<Slot>();
			if (slot.Month == card.Month) {
				slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.eat);
				return;
			}
		}
	}
	
	/// <summary>
	/// Resolves the pile card flipped after a play. It uses the first non-empty slot of the flipped
	/// card's month and branches on whether that month equals lastAddedMonth and on how many cards
	/// the slot held. From that it adds card indexes to the moving player's get list and picks an
	/// effect. With no match, the card goes to the first empty slot with put.
	/// </summary>
	public void AddByFlip()
	{
		var card = currentCard.GetComponent<Card>();
		bool isBomb = false;
		int availCount = 0;
		// availCount counts the slots holding cards before the flipped card is placed.
		foreach (GameObject slotObj in listSlot) {
			var slot = slotObj.GetComponent<Slot>();
			if (slot.GetCount() > 0) {
				availCount++;
			}
		}

		// isBomb holds when exactly two slots hold cards and both players still have cards; only
		// the single-card match below reads it, to choose spsurprise over eat.
		if (availCount == 2 && PlayManager.Instance.user.GetRemainCount() != 0 && PlayManager.Instance.enemy.GetRemainCount() != 0) {
			isBomb = true;
		}
		
		foreach (GameObject slotObj in listSlot) {
			var slot = slotObj.GetComponent<Slot>();

			// Empty slots are skipped even if their Month still matches, so a match needs at least
			// one card already there.
			if(slot.GetCount() == 0)
			{
				continue;
			}

			if (slot.Month == card.Month) {
				if(lastAddedMonth == slot.Month) {//자+1로
					int count = slot.GetCount();
					// Three cards plus the flipped one: all four indexes go to the get list. The
					// effect is spbomb when the pile is empty or holds only one or two jokers, eat
					// on the last turn, and otherwise bombN with one steal count added.
					if(count == 3) {
						var idxs = slot.GetAllIndex();
						foreach(int idx in idxs)
						{
							PlayManager.Instance.GetPlayer().AddToGetList(idx);
						}

						PlayManager.Instance.GetPlayer().AddToGetList(card.Index);
						if(CheckLastOrRemainBonus())
						{
							slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.spbomb);
						} else if (PlayManager.Instance.IsLastTurn()) {
							slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.eat);
						} else {
							PlayManager.Instance.GetPlayer().AddCountForSteal();
							slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.bombN);
						}
					}
					else if(count == 2) {//뻑
						// Two cards plus the flipped one: on the last turn the card is simply put.
						// Otherwise the get list is cleared, the slot is marked with the side that
						// made it, and bbuckCount and lastBBuckTurn track repeats.
						if(PlayManager.Instance.IsLastTurn()) {
							slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.put);	
						} else {

							PlayManager.Instance.GetPlayer().ClearGetList();
							if(PlayManager.Instance.IsUserTurn) {
								slot.isBBuckByUser = true;
								slot.isBBuckByEnemy = false;
							} else {
								slot.isBBuckByEnemy = true;
								slot.isBBuckByUser = false;
							}

							// countTurn / 2 is integer division, so countTurn 0 and 1 both give 0;
							// that case counts as the first bbuck and shows popup (false, 1).
							if(PlayManager.Instance.countTurn / 2 == 0) {
								slot.AddWithEffectWithNoCallback(currentCard, (int)enumEffect.bbuck);
								PlayManager.Instance.GetPlayer().bbuckCount++;
								PlayManager.Instance.GetPlayer().lastBBuckTurn = PlayManager.Instance.countTurn / 2;
								PopupManager.Instance.ShowBBuck(false, 1);
							} else {
								if(PlayManager.Instance.GetPlayer().bbuckCount == 1) {
									// A second bbuck counts as consecutive only when the previous
									// one was one step of countTurn / 2 earlier. For example,
									// lastBBuckTurn 0 with countTurn 2 or 3 gives 1 - 1 = 0, so
									// popup (true, 2) is shown. Otherwise the count still rises,
									// no popup appears and the callback variant runs.
									if(PlayManager.Instance.GetPlayer().lastBBuckTurn == (PlayManager.Instance.countTurn / 2 - 1)) {
										slot.AddWithEffectWithNoCallback(currentCard, (int)enumEffect.bbuck);
										PlayManager.Instance.GetPlayer().bbuckCount++;
										PlayManager.Instance.GetPlayer().lastBBuckTurn = PlayManager.Instance.countTurn / 2;
										PopupManager.Instance.ShowBBuck(true, 2);
									} else {
										PlayManager.Instance.GetPlayer().bbuckCount++;
										slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.bbuck);
									}
								} else {
									// On the third bbuck the count is raised first and a popup is
									// shown either way; its flag tells whether this bbuck directly
									// followed the previous one. Any other count only increments
									// and goes through the callback.
									if(PlayManager.Instance.GetPlayer().bbuckCount == 2) {
										PlayManager.Instance.GetPlayer().bbuckCount++;
										if(PlayManager.Instance.GetPlayer().lastBBuckTurn == (PlayManager.Instance.countTurn / 2 - 1)) {
											slot.AddWithEffectWithNoCallback(currentCard, (int)enumEffect.bbuck);
											PopupManager.Instance.ShowBBuck(true, 3);
										} else {
											slot.AddWithEffectWithNoCallback(currentCard, (int)enumEffect.bbuck);
											PopupManager.Instance.ShowBBuck(false, 3);
										}	
									} else {
										PlayManager.Instance.GetPlayer().bbuckCount++;
										slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.bbuck);
									}
								}
							}
						}
					}
					else if(count == 1) {
						// One card plus the flipped one: both go to the get list. The effect is
						// spbomb on the last turn, and otherwise jjok with one steal count.
						var idxs = slot.GetAllIndex();
						foreach(int val in idxs)
						{
							PlayManager.Instance.GetPlayer().AddToGetList(val);
						}

						PlayManager.Instance.GetPlayer().AddToGetList(card.Index);
						if(PlayManager.Instance.IsLastTurn()) {
							slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.spbomb);
						} else {
							PlayManager.Instance.GetPlayer().AddCountForSteal();
							slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.jjok);
						}
					}
				} else {
					//이전 목록 가져가기
					int count = slot.GetCount();
					// Three cards in a slot the played card did not touch: all four are taken with
					// one steal count. If the slot is marked by the side now moving, a second
					// steal count is added, both marks are cleared and ppuk plays; otherwise
					// jaPpuk plays.
					if(count == 3) {
						var idxs = slot.GetAllIndex();
						foreach (int val in idxs) {
							PlayManager.Instance.GetPlayer().AddToGetList(val);
						}
						PlayManager.Instance.GetPlayer().AddToGetList(card.Index);
						PlayManager.Instance.GetPlayer().AddCountForSteal();

						if(PlayManager.Instance.IsUserTurn) {
							if(slot.isBBuckByUser) {
								PlayManager.Instance.GetPlayer().AddCountForSteal();
								slot.isBBuckByEnemy = false;
								slot.isBBuckByUser = false;
								slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.ppuk);
							} else {
								slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.jaPpuk);
							}	
						} else {
							if(slot.isBBuckByEnemy) {
								PlayManager.Instance.GetPlayer().AddCountForSteal();
								slot.isBBuckByEnemy = false;
								slot.isBBuckByUser = false;
								slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.ppuk);
							} else {
								slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.jaPpuk);
							}
						}
					}
					else if(count == 2) {
						// Two cards here: the flipped card is always taken, plus one of the two
						// slot cards.
						PlayManager.Instance.GetPlayer().AddToGetList(card.Index);
						var idxs = slot.GetAllIndex();
						//내가 낸 카드가 쪽인지 아닌지 판단
						if(CardInfo.KIND[idxs[0]] == CardInfo.KIND[idxs[1]] && CardInfo.SCORE[idxs[0]] == CardInfo.SCORE[idxs[1]]) {
							// Slot cards with equal KIND and SCORE are interchangeable, so one is
							// picked at random; Random.Range(0, 2) on ints yields 0 or 1.
							int randVal = Random.Range(0, 2);
							PlayManager.Instance.GetPlayer().AddToGetList(idxs[randVal]);
							slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.eat);
						} else {
							// On the enemy turn or in auto mode the pick is random. A user picking
							// by hand instead gets ShowSelectPopFlip with both indexes, after the
							// flipped card is made untouchable and raised to the move sort order.
							if(!PlayManager.Instance.IsUserTurn || PlayManager.Instance.isAutoMode) {
								//합친 카드를 갖게 함.
								int randVal = Random.Range(0, 2);
								PlayManager.Instance.GetPlayer().AddToGetList(idxs[randVal]);
							}

							card.IsTouchable = false;
							card.ResetOrder(D.SORT_ORDER_MOVE);

							if(!PlayManager.Instance.IsUserTurn || PlayManager.Instance.isAutoMode) {
								slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.eat);
							} else {
								PopupManager.Instance.ShowSelectPopFlip(idxs[0], idxs[1]);
							}
						}
					}
					else if(count == 1) {
						// One card here: both are taken, with spsurprise when isBomb holds and eat
						// otherwise.
						var idxs = slot.GetAllIndex();
						foreach (int val in idxs) {
							PlayManager.Instance.GetPlayer().AddToGetList(val);
						}
						PlayManager.Instance.GetPlayer().AddToGetList(card.Index);
						if(isBomb) {
							slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.spsurprise);
						} else {
							slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.eat);
						}
					}
				}//* end of 자+1 or 자+2 or 자+3
				return;
			}
		}

		//이전에 입력된 것이 없는 slot(아직 하나도 추가 안됨)
		foreach (GameObject slotObj in listSlot) {
			// No occupied slot matched, so the flipped card takes the first empty slot; if every
			// slot holds cards, nothing happens.
			var slot = slotObj.GetComponent<Slot>();
			if(slot.GetCount() == 0)
			{
				slot.AddWithEffectWithCallback(currentCard, (int)enumEffect.put);
				return;
			}
		}
	}

	public void AddCardToCenter(GameObject obj)
	{
		// PopCard and the dealing loops take from the end, so the card added last is dealt first.
		listCenter.Add(obj);
	}

	public void GatherAndOpen()
	{
		StartCoroutine(MoveToCenter());
	}

	/// <summary>
	/// Stacks every pile card at the center 0.02 s apart. Card n sits n × D.INT_CENTER_Y higher
	/// with sort order D.SORT_ORDER_GROUND + n, so later cards draw on top. It then deals the top 8
	/// cards to the field, which needs at least 8 in the pile. After a 0.5 s wait and a 0.5 s
	/// Invoke delay, it starts CheckJoker.
	/// </summary>
	IEnumerator MoveToCenter()
	{
		int nCount = 0;
		foreach(GameObject obj in listCenter)
		{
			var script = obj.GetComponent<Card>();
			script.Move(new Vector3(D.POS_CENTER_X, D.POS_CENTER_Y + (nCount * D.INT_CENTER_Y), 0));
			script.ResetOrder(D.SORT_ORDER_GROUND + nCount);    
			script.SetScale(D.SCALE_FIELD);
			script.ResetRotation();    // 각도 초기화
			yield return new WaitForSeconds(0.02f);
			nCount++;
		}

		for(int i= 0; i < 8; i++)
		{
			var objMove = (GameObject)listCenter[listCenter.Count -1];
			AddToFieldSlot(objMove);
			listCenter.RemoveAt(listCenter.Count - 1);
			yield return new WaitForSeconds(0.02f);
		}

		yield return new WaitForSeconds(0.5f);
		Invoke("CheckJoker", 0.5f);
	}

	public void GatherAndOpen2()
	{
		StartCoroutine(MoveToCenter2());
	}

	/// <summary>
	/// Stacks the pile like MoveToCenter, but deals nothing before CheckJoker.
	/// </summary>
	IEnumerator MoveToCenter2()
	{
		int nCount = 0;
		foreach (GameObject obj in listCenter) {
			var script = obj.GetComponent<Card>();
			script.Move(new Vector3(D.POS_CENTER_X, D.POS_CENTER_Y + (nCount * D.INT_CENTER_Y), 0));
			script.ResetOrder(D.SORT_ORDER_GROUND + nCount);
			script.SetScale(D.SCALE_FIELD);
			script.ResetRotation();    // 각도 초기화
			yield return new WaitForSeconds(0.02f);
			nCount++;
		}

		yield return new WaitForSeconds(0.5f);
		Invoke("CheckJoker", 0.5f);
	}

	public void GatherToCenter()
	{
		StartCoroutine(MoveToCenter3());
	}

	/// <summary>
	/// Only stacks the pile; no dealing and no joker check follow.
	/// </summary>
	IEnumerator MoveToCenter3()
	{
		int nCount = 0;
		foreach (GameObject obj in listCenter) {
			var script = obj.GetComponent<Card>();
			script.Move(new Vector3(D.POS_CENTER_X, D.POS_CENTER_Y + (nCount * D.INT_CENTER_Y), 0));
			script.ResetOrder(D.SORT_ORDER_GROUND + nCount);
			script.SetScale(D.SCALE_FIELD);
			script.ResetRotation();    // 각도 초기화
			yield return new WaitForSeconds(0.02f);
			nCount++;
		}

		yield return new WaitForSeconds(0.5f);
	}

	public void ShareToField()
	{
		StartCoroutine(IEShareToField());
	}

	/// <summary>
	/// Deals the top four pile cards to the field 0.02 s apart; the pile needs at least four.
	/// </summary>
	IEnumerator IEShareToField()
	{
		for (int i = 0; i < 4; i++) {
			var objMove = (GameObject)listCenter[listCenter.Count - 1];
			AddToFieldSlot(objMove);
			listCenter.RemoveAt(listCenter.Count - 1);
			yield return new WaitForSeconds(0.02f);
		}
	}

	/// <summary>
	/// Scans the slots in order. The first joker PopJoker returns goes to
	/// PlayManager.AddCardToFirstOrder, and AddOneMore runs 0.2 s later to deal a replacement and
	/// scan again. The chain ends only when no slot yields a joker, and then the user's hand is
	/// flipped.
	/// </summary>
	public void CheckJoker()
	{
		foreach (GameObject obj in listSlot) {
			var slot = obj.GetComponent<Slot>();
			var jokerObj = slot.PopJoker();
			if(null != jokerObj)
			{
				PlayManager.Instance.AddCardToFirstOrder(jokerObj);
				Invoke("AddOneMore", 0.2f);
				return;
			}
		}

		PlayManager.Instance.FlipUserHandCard();
	}

	/// <summary>
	/// Deals the top pile card to the field and scans again; the pile must not be empty.
	/// </summary>
	private void AddOneMore()
	{
		var objMove = (GameObject)listCenter[listCenter.Count - 1];
		AddToFieldSlot(objMove);
		listCenter.RemoveAt(listCenter.Count - 1);
		CheckJoker();
	}

	/// <summary>
	/// Returns the month of the first slot holding more than 3 cards, or -1 when none does.
	/// </summary>
	public int CheckChongTong()
	{
		foreach (GameObject obj in listSlot) {
			var slot = obj.GetComponent<Slot>();
			if(slot.GetCount() > 3)
			{
				return slot.Month;
			}
		}

		return -1;
	}

	public GameObject PopCard()
	{
		// 맨 마지막 놈 리턴
		if (listCenter.Count <= 0)
		{
			// An empty pile yields null rather than an exception.
			return null;
		}

		var obj = (GameObject)listCenter[listCenter.Count - 1];
		listCenter.RemoveAt(listCenter.Count - 1);

		return obj;
	}

	/// <summary>
	/// Card count of the slot for _month, or 0 when no slot has that month.
	/// </summary>
	public int CheckSameMonth(int _month)
	{
		int nCount = 0;
		foreach (GameObject obj in listSlot) {
			var script = obj.GetComponent<Slot>();
			
			if(_month == script.Month)
			{
				nCount = script.GetCount();
				return nCount;
			}
		}

		return nCount;
	}

	/// <summary>
	/// Returns the slot's card indexes for _month; with no such slot it returns a new array of
	/// D.COUNT_POP_CARDS entries passed through U.InitArray.
	/// </summary>
	public int[] GetSameMonthIndex(int _month)
	{
		var arrIdx = new int[D.COUNT_POP_CARDS];
		U.InitArray(arrIdx);
		foreach (GameObject obj in listSlot) {
			var script = obj.GetComponent<Slot>();

			if (_month == script.Month) {
				return script.GetAllIndex();
			}
		}

		return arrIdx;
	}

	public GameObject PopCardByIndex(int _idx)
	{
		//같은 달 짝 중에 player2의 의사 선택으로 슬롯에서 뽑아서 리턴한다.
		GameObject retCard = null;
		foreach (GameObject obj in listSlot) {
			var script = obj.GetComponent<Slot>();

			// The slot is found from the month of card _idx in CardInfo.MONTH; null is returned
			// when no slot has it.
			if (CardInfo.MONTH[_idx] == script.Month) {
				retCard = script.PopCardByIndex(_idx);
				break;
			}
		}

		return retCard;
	}

	public void AddAllCardToEat(int _month)//짝뻑인 경우 먹을 카드 추가
	{
		foreach (GameObject obj in listSlot) {
			var script = obj.GetComponent<Slot>();

			if (script.Month == _month) {//같은 달 슬롯 검색
				var idxs = script.GetAllIndex();
				for (int i = 0; i < idxs.Length; i++) {
					PlayManager.Instance.GetPlayer().AddToGetList(idxs[i]); //해당 카드들 가져갈 목록에 추가
				}
				return;
			}
		}
	}

	/// <summary>
	/// Pops the top pile card into currentCard and shows it scaled up at the flip sort order; the
	/// pile must not be empty, since the result is used at once.
	/// </summary>
	public void FlipFromCenter()
	{
		currentCard = PopCard();
		var card = currentCard.GetComponent<Card>();
		card.ResetOrder(D.SORT_ORDER_FLIP);
		card.PutCardByCenter(D.SCALE_UP);
	}

	public void MoveToGroundAfterFlip()
	{
		// A joker goes to the moving player with a steal and another flip; any other card is
		// resolved by AddByFlip.
		var card = currentCard.GetComponent<Card>();
		if(card.Month == CardInfo.JOKER_MONTH)
		{
			StartCoroutine(MoveToOwnAndStealEnemy());
		} else {
			AddByFlip();
		}
		
	}

	/// <summary>
	/// Waits 0.1 s after giving the card and 0.5 s after the steal, then flips again, so a joker
	/// never ends the flip step.
	/// </summary>
	IEnumerator MoveToOwnAndStealEnemy()
	{
		PlayManager.Instance.GetPlayer().AddCard(currentCard, D.DELAY_NORMAL);
		yield return new WaitForSeconds(0.1f);
		PlayManager.Instance.GetPlayer().StealCard();
		yield return new WaitForSeconds(0.5f);
		FlipFromCenter();
	}

	IEnumerator AddByFlipAndFlipMore()
	{
		PlayManager.Instance.GetPlayer().AddCard(currentCard, D.DELAY_NORMAL);
		yield return new WaitForSeconds(0.1f);
		PlayManager.Instance.GetPlayer().StealCard();
		yield return new WaitForSeconds(0.5f);
		FlipFromCenter();
	}

	/// <summary>
	/// Linear search of every slot's cards for a card with the given Index.
	/// </summary>
	public bool CheckExistByIndex(int _idx)
	{
		foreach (GameObject obj in listSlot) {
			var script = obj.GetComponent<Slot>();

			if (script.GetCount() > 0) {
				foreach (GameObject card in script.cards) {
					var cardScr = card.GetComponent<Card>();
					if(_idx == cardScr.Index) {
						return true;
					}
				}
			}
			
		}

		return false;
	}

	/// <summary>
	/// When no slot holds a card and both players still have cards, queues the clean effect and
	/// lets the moving player steal.
	/// </summary>
	public void CheckClean()
	{
		bool isClean = true;
		foreach (GameObject obj in listSlot) {
			var script = obj.GetComponent<Slot>();

			if (script.GetCount() > 0) {
				isClean = false;
				break;
			}
		}

		if (isClean) {
			if(PlayManager.Instance.user.GetRemainCount() != 0 && PlayManager.Instance.enemy.GetRemainCount() != 0)
			{
				EffectManager.Instance.AddToEffectList((int)enumEffect.clean);
				PlayManager.Instance.GetPlayer().StealCard();
			}
		}
	}

	/// <summary>
	/// True when the pile is empty, or holds one or two cards that are all jokers. For example, 2
	/// jokers give true, while 1 joker plus 1 other card, or any 3 cards, give false.
	/// </summary>
	public bool CheckLastOrRemainBonus()
	{
		if(listCenter.Count == 0)
		{
			return true;
		}

		if(listCenter.Count > 2)
		{
			return false;
		}

		if(CheckAllIsBonus())
		{
			return true;
		}

		return false;
	}
}
