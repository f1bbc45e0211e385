// A known deal: starts a level from the map (so the stake is real), lets PlayManager build its shuffled deck,
// then gives the deck's cards the wanted order before the deal, and runs the deal until the user's turn.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Table
{
	static readonly FieldInfo cardList = typeof(PlayManager).GetField("cardList", BindingFlags.NonPublic | BindingFlags.Instance);

	public static PlayManager Pm { get { return PlayManager.Instance; } }

	// Card indices as text ("0 8 28"). The user moves first: ShareCards deals from the end of the list 4 to the
	// field, 5 to the computer, 5 to the user, then again, and the rest is the center pile (its end on top).
	// center lists the pile from the top; the cards named nowhere follow in index order. before runs when the
	// level's start popup is up.
	public static string Deal(string user, string enemy, string field, string center = "", int level = 0, Action before = null)
	{
		int[] u = Ints(user), e = Ints(enemy), f = Ints(field), c = Ints(center);
		var order = f.Take(4).Concat(e.Take(5)).Concat(u.Take(5)).Concat(f.Skip(4)).Concat(e.Skip(5)).Concat(u.Skip(5)).Concat(c).ToList();
		order.AddRange(Enumerable.Range(0, CardInfo.TOTAL_CARDS).Except(order));
		if (u.Length != 10 || e.Length != 10 || f.Length != 8 || order.Count != CardInfo.TOTAL_CARDS) throw new ArgumentException("bad deal");

		Harness.Start("Title");
		if (level > 0) DataManager.arrayState[level] = enumState.open;
		Harness.Do("tap BtnStart");
		Harness.Do("tap Level" + level);
		before?.Invoke();
		Program.Command(D.LEVEL_TYPE[level] == enumType.special ? "tap PopSpecial/BtnLeft" : "tap PopStart/BtnLeft");
		ArrayList list = null;
		for (int i = 0; i < 600 && (list == null || list.Count < CardInfo.TOTAL_CARDS); i++)
		{
			Engine.Frame();
			if (Pm) list = (ArrayList)cardList.GetValue(Pm);
		}
		for (int k = 0; k < order.Count; k++)
		{
			Card card = ((GameObject)list[list.Count - 1 - k]).GetComponent<Card>();
			int idx = order[k];
			card.Index = card.indexForDebug = idx;
			card.Month = CardInfo.MONTH[idx];
			card.Kind = CardInfo.KIND[idx];
			card.Score = CardInfo.SCORE[idx];
		}
		Program.Settle();
		return Program.Screen();
	}

	// Runs a host command and frames until the user's turn has passed (or nothing is left to run, e.g. a popup waits).
	public static string Turn(string command)
	{
		if (!Program.Command(command)) throw new Exception("command failed: " + command);
		for (int i = 0; i < 3000 && Pm.IsUserTurn && !Engine.RunUntilIdle(0); i++) { }
		return Program.Screen();
	}

	// Takes a card out of wherever it is: a hand, a taken slot, the field or the center pile.
	public static GameObject Lift(int idx)
	{
		foreach (CardPlayer p in new[] { Pm.user, Pm.enemy })
			foreach (Slot s in new[] { p.slotHand, p.slotTwenty, p.slotTen, p.slotFive, p.slotOne })
				if (s.CheckExistIndex(idx)) return s.PopCardByIndex(idx);
		GameObject go = Pm.ground.PopCardByIndex(idx);
		if (go) return go;
		go = Pm.ground.listCenter.Cast<GameObject>().First(o => o.GetComponent<Card>().Index == idx);
		Pm.ground.listCenter.Remove(go);
		return go;
	}

	// Cards taken by a side, as if it had won them earlier in the round.
	public static void Give(CardPlayer p, string cards)
	{
		foreach (int i in Ints(cards)) p.AddCard(Lift(i), 0);
		Program.Settle();
	}

	// Cards moved into a hand (the user's are ready to tap) or onto the field.
	public static void Hand(CardPlayer p, string cards)
	{
		foreach (int i in Ints(cards))
		{
			GameObject go = Lift(i);
			p.AddCardToHand(go, 0);
			go.GetComponent<Card>().IsTouchable = p == Pm.user;
		}
		Program.Settle();
	}

	public static void Field(string cards)
	{
		foreach (int i in Ints(cards)) Pm.ground.AddToFieldSlot(Lift(i));
		Program.Settle();
	}

	// Cards put on top of the center pile, the first named flips first.
	public static void Top(string cards)
	{
		foreach (int i in Ints(cards).Reverse()) Pm.ground.listCenter.Add(Lift(i));
	}

	public static Slot FieldSlot(int month)
	{
		return Pm.ground.listSlot.Cast<GameObject>().Select(o => o.GetComponent<Slot>()).FirstOrDefault(s => s.Month == month && s.GetCount() > 0);
	}

	// Cards moved to the bottom of the center pile (out of play for a short round).
	public static void Bury(string cards)
	{
		foreach (int i in Ints(cards))
		{
			GameObject go = Lift(i);
			go.GetComponent<Card>().IsTouchable = false;
			go.transform.position = new Vector3(D.POS_CENTER_X, D.POS_CENTER_Y, 0);
			Pm.ground.listCenter.Insert(0, go);
		}
		Program.Settle();
	}

	static int[] Ints(string s)
	{
		return s.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
	}

	// Indices of the cards in slots, in order.
	public static string Of(params Slot[] slots)
	{
		return string.Join(" ", slots.SelectMany(s => s.cards.Cast<GameObject>()).Select(o => o.GetComponent<Card>().Index).OrderBy(i => i));
	}
}
