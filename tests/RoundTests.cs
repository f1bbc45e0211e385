// A full round by taps: turns, go/stop, the result and money, nagari, push, restart, bankruptcy.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays Game rounds by card and button commands from a fixed deal and checks the scores,
/// multiples, money and what follows. Table.Give adds captured cards to a side and Table.Bury takes
/// the listed cards out of the hands, to reach a position quickly. Both sides start with 10000, and
/// the money moved is score × multiple × 100.
/// </summary>
public class RoundTests
{
	// The user takes three gwang (0 8 28) and godori (4 12 29) in five turns; the computer only plays months 5-10.
	public const string USER = "2 10 29 14 6 40 41 42 44 48", ENEMY = "16 17 20 21 24 25 32 33 36 37", FIELD = "0 8 28 12 4 45 46 47",
		CENTER = "19 23 27 35 39 18 22 26 34";

	static PlayManager Pm { get { return PlayManager.Instance; } }

	static bool Shown(string name) { return Harness.Find(name) != null; }

	// Closes the set popups (3 gwang, godori, ...) the user is shown.
	public static string CloseSets(string screen)
	{
		while (screen.Contains("EffectManager/pop")) screen = Harness.Do("tap btnOk");
		return screen;
	}

	// Plays the deal to the user's go/stop question at 8 points (the set popups are closed as they come).
	public static string ToGoStop()
	{
		Table.Deal(USER, ENEMY, FIELD, CENTER);
		string screen = null;
		// The user plays 2, 10 and 29 (third gwang, popup closed), then 14 and 6 (godori, closed),
		// ending at 8 points.
		foreach (string c in new[] { "card 2", "card 10", "card 29", "tap btnOk", "card 14", "card 6", "tap btnOk" }) screen = Harness.Do(c);
		return screen;
	}

	[Fact]
	public void RoundByTapsStopsPaysAndRestarts()
	{
		string screen = Table.Deal(USER, ENEMY, FIELD, CENTER);
		Assert.Contains("-- board: your turn, computer holds 10 cards, center pile 22", screen);
		screen = Harness.Do("card 2");
		// Card 2 takes field card 0 of the same month: one twenty and one one.
		Assert.Contains("you taken: 20[00:1/20] 10[] 5[] 1[02:1/1]", screen);
		Assert.Contains("computer holds 9 cards", screen);
		screen = Harness.Do("card 10");
		Assert.Contains("EffectManager/pop3Gwang/lblTitle: 삼광 3점", Harness.Do("card 29"));
		Harness.Do("tap btnOk");
		Harness.Do("card 14");
		Assert.Contains("EffectManager/popGodori/lblTitle", Harness.Do("card 6"));
		screen = Harness.Do("tap btnOk");
		CardPlayer user = Pm.user;
		// 8 points is 3 for three gwang plus 5 for godori.
		Assert.Equal((8, 3, 5), (user.totalScore, user.score20, user.scoreGodori));
		Assert.Equal(2, user.currentMultiple);	// gwangbak: the computer has no twenty
		Assert.Contains("UserInfo/txtScore: 16점(8점x2배)", screen);
		// 8 points × 2 × 100 = 1,600냥.
		Assert.Contains("PopupManager/popGoStopUser/txtMoney: 1,600냥", screen);

		screen = Harness.Do("tap btnStop");
		Assert.True(Pm.IsUserWin);
		Assert.Contains("popResult/txtScore: 8점", screen);
		Assert.Contains("popResult/txtMultiple: x2배", screen);
		Assert.Contains("popResult/txtMoney: +1,600냥", screen);
		// From 10000 each, the user gains 1600 and the computer loses 1600.
		Assert.Equal((11600L, 8400L), (DataManager.mlUserWealth, DataManager.mlAIMoney));
		Assert.Equal(1, user.winRowCount);
		// A win offers the push button (btnMilgi0) and OK, but no continue.
		Assert.True(Shown("btnMilgi0") && Shown("btnOk") && !Shown("btnContinue"));

		screen = Harness.Do("tap btnOk");
		Assert.False(Shown("popResult"));
		Assert.Contains("-- board: your turn", screen);
		Assert.Equal(0, user.totalScore);
		Assert.Equal(1, user.winRowCount);
		// OK deals again while winRowCount stays at 1.
		Assert.True(user.GetRemainCount() >= 10);
		Assert.Contains("UserInfo/txtMoney: 11,600냥", screen);
		Harness.Start("Title", data: Harness.Data);
		Assert.Equal((11600L, 8400L), (DataManager.mlUserWealth, DataManager.mlAIMoney));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GoCountsInTheMoneyWhenTheUserStopsLater()
	{
		ToGoStop();
		Harness.Do("tap btnGo");
		Assert.Equal(1, Pm.user.goCount);
		Assert.True(Pm.IsUserTurn);
		Assert.Equal(5, Pm.enemy.GetRemainCount());
		string screen = Harness.Do("card 44");
		Assert.True(Pm.user.totalScore > 8, screen);
		Harness.Do("tap btnOk");
		screen = Harness.Do("tap btnStop");
		// One go adds one point to what is paid: (score + 1) × multiple × 100.
		long money = (Pm.user.totalScore + 1) * Pm.user.currentMultiple * 100L;
		Assert.Contains("popResult/txtMoney: +" + S.GetNumberString(money), screen);
		Assert.Equal(10000 + money, DataManager.mlUserWealth);
	}

	// The computer asks itself: go while the user has under 6 points (AI level 1), else stop and win.
	[Theory]
	[InlineData("", true)]
	[InlineData("0 8 28 13 17 25", false)]
	public void ComputerGoesOrStopsByTheUsersScore(string userTaken, bool go)
	{
		Table.Deal(USER, ENEMY, FIELD, CENTER);
		Table.Give(Pm.enemy, "4 12 29 1 5 9");
		// In the stop case the user already holds three gwang and more, 6 points or over.
		Table.Give(Pm.user, userTaken);
		// winRowCount is set to 2 so the loss can be seen resetting it to 0.
		Pm.user.winRowCount = 2;
		string screen = CloseSets(Harness.Do("card 14"));
		Assert.Equal(1, DataManager.miAILevel);
		Assert.Equal(go ? 1 : 0, Pm.enemy.goCount);
		Assert.Equal(go, Pm.IsUserTurn && !Shown("popResult"));
		if (go) return;
		Assert.False(Pm.IsUserWin);
		// The computer stopped without going, so its win is plain score × multiple × 100.
		long money = Pm.enemy.totalScore * Pm.enemy.currentMultiple * 100L;
		Assert.Contains("popResult/txtMoney: -" + S.GetNumberString(money), screen);
		Assert.Equal((10000 - money, 10000 + money), (DataManager.mlUserWealth, DataManager.mlAIMoney));
		Assert.Equal(0, Pm.user.winRowCount);
		Assert.True(Shown("btnContinue") && Shown("btnExit") && !Shown("btnOk"));
		// the loss push: a push item refunds the loss and doubles the next round
		Harness.Do("tap btnExit");
		// The push refunds the loss, bringing both back to 10000, and uses one milgi item (3 to
		// 2).
		Assert.Equal((10000L, 10000L), (DataManager.mlUserWealth, DataManager.mlAIMoney));
		Assert.Equal(1, Pm.countMilgi);
		Assert.Equal(2, DataManager.Instance.GetItemCount(enumItem.milgi));
		Assert.Contains("[toast] 2배 밀기! 이번판 무효! 다음판 2배요!", Harness.Printed);
		Assert.False(Shown("popResult"));
	}

	[Fact]
	public void WinPushRefundsAndDoublesTheNextRound()
	{
		ToGoStop();
		Harness.Do("tap btnStop");
		// btnMilgi0 is the win push: it refunds the 1,600 and deals again.
		string screen = Harness.Do("tap btnMilgi0");
		Assert.Equal((10000L, 10000L), (DataManager.mlUserWealth, DataManager.mlAIMoney));
		Assert.Equal(1, Pm.countMilgi);
		Assert.Contains("[toast] 2배 밀기!\n이번판 무효! 다음판 2배요!", Harness.Printed);
		Assert.Contains("-- board: your turn", screen);
		// CalcMoney recomputes the multipliers, so one push shows as multiMilgi 2.
		Pm.user.CalcMoney();
		Assert.Equal(2, Pm.user.multiMilgi);
	}

	// Both hands run out under 7 points: nagari, and the next round is dealt with the count kept (x2).
	[Fact]
	public void EmptyHandsWithoutSevenIsNagariAndRedeals()
	{
		Table.Deal(USER, ENEMY, FIELD, CENTER);
		// Every hand card except the user's 41 and the computer's 36 is buried, so one play each
		// empties both hands.
		Table.Bury("2 10 29 14 6 40 42 44 48 16 17 20 21 24 25 32 33 37");
		string screen = Harness.Do("card 41");
		Assert.Equal(0, Pm.user.GetRemainCount() + Pm.enemy.GetRemainCount());
		Assert.Equal(1, Pm.countNagari);
		Assert.Contains("PopupManager/popNagari/lblTitle: 나가리", screen);
		screen = Harness.Do("tap btnOk");
		Assert.False(Shown("popNagari"));
		Assert.Contains("-- board: your turn", screen);
		Assert.Equal(1, Pm.countNagari);
		Pm.user.CalcMoney();
		// One nagari doubles the next round's money.
		Assert.Equal(2, Pm.user.multiNagari);
		Assert.Empty(Engine.Errors);
	}

	// Seven points made with the last hand card: stop at once, no go/stop question.
	[Fact]
	public void SevenWithTheLastCardStopsWithoutAsking()
	{
		Table.Deal(USER, ENEMY, FIELD, CENTER);
		Table.Give(Pm.user, "0 8 4 12");
		// Card 29 is left as the only hand card. Played on field 28, it gives three gwang (0 8 28)
		// plus godori (4 12 29), 8 points.
		Table.Bury("2 10 14 6 40 41 42 44 48");
		string screen = CloseSets(Harness.Do("card 29"));
		Assert.Equal(0, Pm.user.GetRemainCount());
		Assert.False(Shown("popGoStopUser"));
		Assert.True(Shown("popResult") && Pm.IsUserWin, screen);
		Assert.Equal(0, Pm.user.goCount);
	}

	// After a loss the winner, the computer, moves first in the next round.
	[Fact]
	public void LoserContinuesAndTheComputerMovesFirst()
	{
		Table.Deal(USER, ENEMY, FIELD, CENTER);
		Table.Give(Pm.enemy, "4 12 29 1 5 9");
		Table.Give(Pm.user, "0 8 28 13 17 25");
		CloseSets(Harness.Do("card 14"));
		// This is the same position as the computer's stop case above, so the computer wins.
		Assert.False(Pm.IsUserWin);
		string screen = Harness.Do("tap btnContinue");
		Assert.False(Shown("popResult"));
		Assert.Equal(0, Pm.countMilgi);
		// The winner moves first: the computer has already played a card (9 left), and countTurn
		// is 1.
		Assert.Contains("-- board: your turn, computer holds 9 cards", screen);
		Assert.Equal(10, Pm.user.GetRemainCount());
		Assert.Equal(1, Pm.countTurn);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ComputerBankruptEndsTheLevelAndOpensTheNext()
	{
		ToGoStop();
		// The computer holds less than the 1600 due, so it pays all of its 1000 and goes bankrupt.
		DataManager.mlAIMoney = 1000;
		string screen = Harness.Do("tap btnStop");
		Assert.Equal(11000L, DataManager.mlUserWealth);
		Assert.Equal(0L, DataManager.mlAIMoney);
		Assert.Contains("popResult/txtMoney: +1,000냥", screen);
		Assert.True(Shown("btnBankruptExit") && !Shown("btnOk"));
		// The computer's bankruptcy opens level 1 before the exit tap.
		Assert.Equal(enumState.open, DataManager.arrayState[1]);
		screen = Harness.Do("tap btnBankruptExit");
		Assert.StartsWith("== Main ==", screen);
		Assert.Contains("Level1(open)", screen);
	}

	/// <summary>
	/// Picks counts calls to Picked, the method name CardForPop is told to call on its target.
	/// </summary>
	class Picks : MonoBehaviour { public int count; void Picked(int order) { count++; } }

	// The pick of who moves first: a card tapped again on its way answers once.
	[Fact]
	public void PickedCardAnswersOnce()
	{
		Harness.Start("Title");
		Picks picks = new GameObject("owner").AddComponent<Picks>();
		CardForPop card = new GameObject("pick").AddComponent<CardForPop>();
		card.cbTarget = picks.gameObject;
		card.cbMethod = "Picked";
		card.Touchable = true;
		Engine.Tap(card.gameObject);
		// The second tap comes while the first is still under way and must not call again.
		Engine.Tap(card.gameObject);
		Program.Settle();
		Assert.Equal(1, picks.count);
	}

	[Fact]
	public void UserBankruptGoesToTheMapAndGetsAHandout()
	{
		Table.Deal(USER, ENEMY, FIELD, CENTER);
		Table.Give(Pm.enemy, "4 12 29 1 5 9");
		Table.Give(Pm.user, "0 8 28 13 17 25");
		// The user holds only 500, less than the loss, so only 500 moves and the computer ends at
		// 10500.
		DataManager.mlUserWealth = 500;
		string screen = CloseSets(Harness.Do("card 14"));
		Assert.Equal(0L, DataManager.mlUserWealth);
		Assert.Equal(10500L, DataManager.mlAIMoney);
		Assert.Contains("popResult/txtMoney: -500냥", screen);
		Assert.True(Shown("btnBankruptExit") && !Shown("btnContinue"));
		screen = Harness.Do("tap btnBankruptExit");
		Assert.StartsWith("== Main ==", screen);
		Assert.True(Shown("PopWelcome"));
		// Reaching the map with nothing brings the 10000 handout.
		Assert.Equal(10000L, DataManager.mlUserWealth);
	}
}
