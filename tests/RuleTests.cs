// The rules a round rests on: scoring, multipliers and money, each field outcome, bomb, shake, kukjin, chongtong.
// Each starts from the known deal of RoundTests and moves a few cards to make the case.
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
	static PlayManager Pm { get { return PlayManager.Instance; } }
	static CardPlayer User { get { return Pm.user; } }
	static CardPlayer Enemy { get { return Pm.enemy; } }

	static void Deal() { Table.Deal(RoundTests.USER, RoundTests.ENEMY, RoundTests.FIELD, RoundTests.CENTER); }

	static string Taken(CardPlayer p) { return Table.Of(p.slotTwenty, p.slotTen, p.slotFive, p.slotOne); }

	[Theory]
	[InlineData("0 8 28", 3)]
	[InlineData("0 8 44", 2)]				// three gwang with the rain gwang
	[InlineData("0 8 28 40", 4)]
	[InlineData("0 8 28 40 44", 15)]
	[InlineData("4 12 29", 5)]				// godori
	[InlineData("1 5 9", 3)]				// hongdan
	[InlineData("21 33 37", 3)]				// chungdan
	[InlineData("13 17 25", 3)]				// chodan
	[InlineData("1 5 13 21", 0)]
	[InlineData("1 5 13 21 25", 1)]			// five ribbons
	[InlineData("4 12 16 20", 0)]
	[InlineData("4 16 20 24 32 36 45", 3)]	// seven tens
	[InlineData("2 3 6 7 10 11 14 15 18", 0)]
	[InlineData("2 3 6 7 10 11 14 15 41", 1)]	// a double junk makes ten
	[InlineData("2 3 6 7 10 11 14 15 18 19 49", 4)]
	[InlineData("0 8 28 4 12 29 1 5 9 16 20", 12)]	// five tens with the godori birds
	public void TakenCardsScore(string cards, int score)
	{
		Deal();
		Table.Give(User, cards);
		User.SetScore();
		Assert.Equal(score, User.totalScore);
	}

	// currentMultiple of a win and money = (score + go) x multiple x stake (100 at level 1).
	[Theory]
	[InlineData("1 5 9 13 17 25", "", 0, 0, 0, 0, 0, 1)]
	[InlineData("0 8 28 1 5 9", "", 0, 0, 0, 0, 0, 2)]		// gwangbak
	[InlineData("0 8 28 1 5 9", "40", 0, 0, 0, 0, 0, 1)]
	[InlineData("1 5 9 2 3 6 7 10 11 14 15 18 19", "22", 0, 0, 0, 0, 0, 2)]	// pibak
	[InlineData("1 5 9 2 3 6 7 10 11 14 15 18 19", "22 23 26 27 30 31", 0, 0, 0, 0, 0, 1)]
	[InlineData("4 16 20 24 32 36 45", "", 0, 0, 0, 0, 0, 2)]	// mungbak
	[InlineData("1 5 9 13 17 25", "", 2, 0, 0, 0, 0, 1)]
	[InlineData("1 5 9 13 17 25", "", 3, 0, 0, 0, 0, 2)]		// go 3 doubles, then each go again
	[InlineData("1 5 9 13 17 25", "", 4, 0, 0, 0, 0, 4)]
	[InlineData("1 5 9 13 17 25", "", 0, 1, 0, 0, 0, 2)]		// gobak
	[InlineData("1 5 9 13 17 25", "", 0, 0, 2, 0, 0, 4)]		// two shakes
	[InlineData("1 5 9 13 17 25", "", 0, 0, 0, 2, 0, 4)]		// two nagari
	[InlineData("1 5 9 13 17 25", "", 0, 0, 0, 0, 1, 2)]		// one push
	[InlineData("0 8 28 1 5 9 2 3 6 7 10 11 14 15 18 19", "22", 3, 1, 1, 1, 1, 128)]
	public void MultiplesOfAWinMultiply(string user, string enemy, int go, int enemyGo, int shakes, int nagari, int pushes, int multiple)
	{
		Deal();
		Table.Give(User, user);
		Table.Give(Enemy, enemy);
		User.goCount = go;
		Enemy.goCount = enemyGo;
		User.shakeCount = shakes;
		Pm.countNagari = nagari;
		Pm.countMilgi = pushes;
		User.SetScore();
		Enemy.SetScore();
		User.CheckState();
		User.CalcMoney();
		Assert.Equal(multiple, User.currentMultiple);
		Assert.Equal((User.totalScore + go) * multiple * 100L, User.totalWinMoney);
	}

	// The played card meets two different cards of its month (PSelectFirst), or the flipped one does (PSelectSecond).
	[Theory]
	[InlineData("", "2", "popSelectFirst", "cardLeft", 0, 3)]
	[InlineData("", "2", "popSelectFirst", "cardRight", 3, 0)]
	[InlineData("1", "6", "popSelectSecond", "cardLeft", 0, 3)]
	[InlineData("1", "6", "popSelectSecond", "cardRight", 3, 0)]
	public void ChoiceOfTwoTakesThePick(string top, string play, string pop, string button, int taken, int left)
	{
		Deal();
		Table.Field("3");
		Table.Top(top);
		Harness.Do("card " + play);
		Assert.NotNull(Harness.Find(pop));
		Table.Turn("tap " + button);
		Assert.Contains(taken, User.slotTwenty.cards.Cast<GameObject>().Concat(User.slotOne.cards.Cast<GameObject>()).Select(o => o.GetComponent<Card>().Index));
		Assert.Equal(left + "", Table.Of(Table.FieldSlot(1)));
	}

	// jjok: the flip matches the card just put down; ddadak: it makes four with the played card and a pair; sweep:
	// the field is left empty. Each takes one junk from the computer.
	[Theory]
	[InlineData("18", "", "", "19", "18", "18 19 22")]				// jjok
	[InlineData("0", "2 3", "28 12 4 45 46 47", "1", "0", "0 1 2 3 22")]	// ddadak
	[InlineData("", "16", "8 28 12 4 45 46 47", "", "2", "0 2 16 19 22")]	// sweep
	public void FieldOutcomesStealOneJunk(string hand, string field, string bury, string top, string play, string taken)
	{
		Deal();
		Table.Bury(bury);
		Table.Hand(User, hand);
		Table.Field(field);
		Table.Top(top);
		Table.Give(Enemy, "22 23");
		Table.Turn("card " + play);
		Assert.Equal(taken, Taken(User));
		Assert.Equal("23", Table.Of(Enemy.slotOne));
		Assert.False(Pm.IsUserTurn);
		Assert.Empty(Engine.Errors);
	}

	// The computer decides alone: the better of two cards (gwang over junk), kukjin to double junk while it has few
	// tens, and a shake with three of a month in hand and none on the field.
	[Theory]
	[InlineData("1", "3", "0 1", "", 0)]
	[InlineData("", "34", "32 34", "32 34", 0)]
	[InlineData("41 42 43", "", "", "", 1)]
	public void ComputerChoosesItself(string hand, string field, string taken, string junk, int shakes)
	{
		Deal();
		Table.Hand(Enemy, hand);
		Table.Field(field);
		Table.Top("30");
		Harness.Do("card 14");
		Assert.True(Pm.IsUserTurn);
		Assert.Equal(taken, Taken(Enemy));
		Assert.Equal(junk, Table.Of(Enemy.slotOne));
		Assert.Equal(shakes, Enemy.shakeCount);
		Assert.Equal(shakes > 0, Enemy.IsShake);
		Assert.Empty(Engine.Errors);
	}

	// bbuck: played card and flip land on a single card of the month; the three stay and the first pays 7 x stake.
	[Fact]
	public void BbuckLeavesThreeAndPays()
	{
		Deal();
		Table.Top("3");
		string screen = Harness.Do("card 2");
		Assert.Contains("PopupManager/popBBuck/", screen);
		Assert.Equal(1, User.bbuckCount);
		Slot m1 = Table.FieldSlot(1);
		Assert.Equal(3, m1.GetCount());
		Assert.True(m1.isBBuckByUser && !m1.isBBuckByEnemy);
		Table.Turn("tap btnOk");
		Assert.Equal("", Taken(User));
		Assert.Equal((10700L, 9300L), (DataManager.mlUserWealth, DataManager.mlAIMoney));
	}

	// The third bbuck in a row ends the round: 21 points for the side that made it.
	[Fact]
	public void ThirdBbuckInARowEndsTheRound()
	{
		Deal();
		Table.Top("3");
		Pm.countTurn = 2;
		User.bbuckCount = 2;
		User.lastBBuckTurn = 0;
		string screen = Harness.Do("card 2");
		Assert.Contains("게임 끝!", screen);
		screen = Harness.Do("tap btnOk");
		Assert.True(Pm.IsUserWin);
		Assert.Contains("popResult/txtScore: 21점", screen);
		Assert.Contains("popResult/txtMoney: +2,100냥", screen);
		Assert.Equal(10000L + 2100, DataManager.mlUserWealth);
	}

	// Playing the fourth card onto a bbuck takes all four and a junk; two junk when it was one's own bbuck.
	[Theory]
	[InlineData(true, 2)]
	[InlineData(false, 1)]
	public void TakingABbuckBackSteals(bool own, int stolen)
	{
		Deal();
		Table.Give(Enemy, "22 23");
		Slot m12 = Table.FieldSlot(12);
		m12.isBBuckByUser = own;
		m12.isBBuckByEnemy = !own;
		Table.Turn("card 44");
		Assert.Null(Table.FieldSlot(12));
		Assert.Equal(2 - stolen, Enemy.slotOne.GetCount());
		Assert.Equal((own ? "22 23" : "22") + " 44 45 46 47", Taken(User));
	}

	// A bonus card from the hand or the center goes to the junk, takes a junk, and another card follows.
	[Fact]
	public void BonusCardsStealAndDrawAgain()
	{
		Deal();
		Table.Give(Enemy, "22 23");
		Harness.Do("card 48");
		Assert.True(Pm.IsUserTurn);
		Assert.Equal("22 48", Table.Of(User.slotOne));
		Assert.True(User.slotHand.CheckExistIndex(19));
		Assert.Equal(10, User.GetRemainCount());
		Table.Top("49");
		Table.Turn("card 2");
		Assert.Equal("0 2 22 23 48 49", Taken(User));
		Assert.Equal(0, Enemy.slotOne.GetCount());
	}

	// A joker dealt to the field goes to the player who starts, and a center card takes its place.
	[Fact]
	public void JokerOnTheFieldAtTheDealGoesToTheFirstPlayer()
	{
		Table.Deal(RoundTests.USER, RoundTests.ENEMY, "0 8 28 12 4 45 46 49", "47 " + RoundTests.CENTER);
		Assert.Equal("49", Table.Of(User.slotOne));
		Assert.Null(Table.FieldSlot(13));
		Assert.Contains(47, Table.FieldSlot(12).GetAllIndex());
	}

	// The jokers are the month-13 cards; a field place emptied by month forgets its month; a tilted card turns back.
	[Fact]
	public void JokersEmptiedPlaceAndTiltedCard()
	{
		Assert.Equal(Enumerable.Range(0, CardInfo.TOTAL_CARDS).Where(CardInfo.GetIsJoker), CardInfo.JOKERS);
		Deal();
		Slot place = Table.FieldSlot(2);
		Assert.Equal(4, place.PopCardByMonth(2).GetComponent<Card>().Index);
		Assert.Equal(0, place.Month);
		Card card = Table.Lift(34).GetComponent<Card>();
		Vector3 angles = card.transform.localEulerAngles;
		card.SetAngle(30);
		card.ResetAngle();
		Assert.Equal(angles, card.transform.localEulerAngles);
	}

	// Three of a month in hand and one on the field: all four, a junk, two blank cards, bomb x2. A blank card only flips.
	[Fact]
	public void BombTakesFourAndLeavesBlankCards()
	{
		Deal();
		Table.Hand(User, "1 3");
		Table.Give(Enemy, "22");
		Table.Turn("card 2");
		Assert.Equal("0 1 2 3 22", Taken(User));
		Assert.Equal(2, User.multiBomb);
		Assert.Equal(2, User.slotHand.cards.Cast<GameObject>().Count(o => o.GetComponent<Card>().Index == CardInfo.BOMB_CARD_INDEX));
		Assert.Equal(11, User.GetRemainCount());
		Program.Settle();
		int center = Pm.ground.GetCenterCount();
		Table.Turn("card " + CardInfo.BOMB_CARD_INDEX);
		Assert.Equal(10, User.GetRemainCount());
		Assert.Equal(center - 1, Pm.ground.GetCenterCount());
		Assert.Empty(Engine.Errors);
	}

	// Three (or four) of a month in hand and none on the field: the user is asked; the card is played either way.
	[Theory]
	[InlineData("", "popShakeUser", "btnShake", 1)]
	[InlineData("", "popShakeUser", "btnCancel", 0)]
	[InlineData("43", "popShakeUserFour", "btnShake", 1)]
	public void ShakeIsAskedAndCounted(string fourth, string pop, string button, int shakes)
	{
		Deal();
		Table.Hand(User, fourth);
		Harness.Do("card 41");
		Assert.NotNull(Harness.Find(pop));
		Table.Turn("tap " + button);
		Assert.Equal(shakes, User.shakeCount);
		Assert.Equal(shakes > 0, User.IsShake);
		Assert.Equal("41", Table.Of(Table.FieldSlot(11)));
		User.CalcMoney();
		Assert.Equal(1 << shakes, User.multiShake);
	}

	// Kukjin (32) taken as a ten may be kept or turned into a double junk; in auto play it is moved once it has landed.
	[Theory]
	[InlineData("btnPi", "32 34", "", 3)]
	[InlineData("btnTen", "34", "32", 1)]
	[InlineData(null, "32 34", "", 3)]
	public void KukjinIsAskedTenOrDoubleJunk(string button, string junk, string tens, int junkPoints)
	{
		Deal();
		if (button == null)
		{
			Table.Bury(RoundTests.USER);
			DataManager.mfSpeed = D.LEAN_SPEED[0];	// the slow setting: the card is still on its way at the turn check
		}
		Table.Hand(User, "32");
		Table.Field("34");
		if (button == null) Table.Turn("tap BtnAuto");
		else
		{
			Harness.Do("card 32");
			Assert.NotNull(Harness.Find("popSelect32"));
			Table.Turn("tap " + button);
		}
		Assert.Equal(junk, Table.Of(User.slotOne));
		Assert.Equal(tens, Table.Of(User.slotTen));
		Assert.Equal(junkPoints, User.slotOne.GetScore());
		Assert.Empty(Engine.Errors);
	}

	// A kukjin counted as double junk stays junk when it is stolen.
	[Fact]
	public void StolenKukjinStaysJunk()
	{
		Deal();
		Enemy.slotOne.AddCard(Table.Lift(32), 0);
		User.StealCard();
		Assert.Equal("32", Table.Of(User.slotOne));
	}

	// Four of a month dealt to the user: stop wins 7 x stake at once, go plays on.
	[Theory]
	[InlineData("btnStop")]
	[InlineData("btnGo")]
	public void ChongtongAtTheDealStopsOrPlaysOn(string button)
	{
		string screen = Table.Deal("40 41 42 43 2 10 29 14 6 48", RoundTests.ENEMY, RoundTests.FIELD, RoundTests.CENTER);
		Assert.Contains("PopupManager/popChongtongUser/", screen);
		Assert.Equal(11, User.monthChongTong);
		screen = Harness.Do("tap " + button);
		if (button == "btnGo")
		{
			Assert.True(User.playWithChongtong);
			Assert.Contains("your hand (* playable, + matches field): 02:1/1*+", screen);
			return;
		}
		Assert.True(Pm.IsUserWin);
		Assert.Contains("popResult/txtMoney: +700냥", screen);
		Assert.Equal(10700L, DataManager.mlUserWealth);
	}

	// Four of a month dealt to the field: the user, who starts, may stop for the win or have the cards dealt again.
	[Theory]
	[InlineData("btnStop")]
	[InlineData("btnDraw")]
	public void ChongtongOnTheFieldStopsOrRedeals(string button)
	{
		string screen = Table.Deal("40 41 42 44 10 29 14 6 48 5", RoundTests.ENEMY, "0 1 2 3 8 28 12 4", RoundTests.CENTER);
		Assert.Contains("PopupManager/popChongtongGround/", screen);
		screen = Harness.Do("tap " + button);
		if (button == "btnStop")
		{
			Assert.Contains("popResult/txtMoney: +700냥", screen);
			return;
		}
		Assert.DoesNotContain("PopupManager/pop", screen);
		Assert.Equal(-1, Pm.ground.CheckChongTong());
		Assert.Equal(10, User.GetRemainCount());
	}
}
