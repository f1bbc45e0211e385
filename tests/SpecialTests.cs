// Special-character levels: three rounds against one character, its own go/stop, bbuck and result rules.
using System;
using System.Linq;
using Xunit;

public class SpecialTests
{
	static readonly int SP = Array.IndexOf(D.LEVEL_TYPE, enumType.special);

	static PlayManager Pm { get { return PlayManager.Instance; } }

	static bool Shown(string name) { return Harness.Find(name) != null; }

	// The known deal of RoundTests at the first special level against the given character (as the level tap
	// would have drawn it), with the rounds already played.
	static string Deal(enumSpecial who, int won = 0, int lost = 0)
	{
		return Table.Deal(RoundTests.USER, RoundTests.ENEMY, RoundTests.FIELD, RoundTests.CENTER, SP, () =>
		{
			DataManager.arrayChar[SP] = who;
			if (who == enumSpecial.barbarian) DataManager.mlAIMoney = 0;
			if (who == enumSpecial.stupid) DataManager.mlAIMoney = 99999999999;
			DataManager.countSpecialWin = won;
			DataManager.countSpecialLose = lost;
		});
	}

	static string PlayToEight()
	{
		string screen = null;
		foreach (string c in new[] { "card 2", "card 10", "card 29", "tap btnOk", "card 14", "card 6", "tap btnOk" }) screen = Harness.Do(c);
		return screen;
	}

	[Fact]
	public void SpiritRoundIsCountedAndTheNextIsDealt()
	{
		string screen = Deal(enumSpecial.spirit);
		long wealth = DataManager.mlUserWealth;
		Assert.Contains("EnemyInfo/txtStageMoney: 점1000냥", screen);
		PlayToEight();
		Assert.True(Shown("popGoStopSpecial") && !Shown("popGoStopUser"));
		screen = Harness.Do("tap btnStop");
		Assert.Contains("popResultSpecial/txtMoney: 1승 0패", screen);
		// the win is paid, so the mission text doesn't say that no money moves
		Assert.True(DataManager.mlUserWealth > wealth);
		Assert.DoesNotContain("돈은 오가지 않", GameText.specialMissionDetail[(int)enumSpecial.spirit]);
		Assert.Equal(1, DataManager.countSpecialWin);
		Assert.True(Shown("btnContinue") && !Shown("btnBankruptExit"));
		Assert.Equal(enumState.play, DataManager.arrayState[SP]);
		screen = Harness.Do("tap btnContinue");
		Assert.False(Shown("popResultSpecial"));
		Assert.Contains("-- board: your turn", screen);
		Assert.Equal(0, Pm.user.totalScore);
		Assert.Empty(UnityEngine.Engine.Errors);
	}

	// The third round settles the level: a spirit beaten 2-1 opens three levels.
	[Fact]
	public void ThirdRoundEndsTheLevel()
	{
		Deal(enumSpecial.spirit, 1, 1);
		PlayToEight();
		string screen = Harness.Do("tap btnStop");
		Assert.Contains("popResultSpecial/txtMoney: 2승 1패", screen);
		Assert.True(Shown("btnBankruptExit") && !Shown("btnContinue"));
		Assert.Equal(enumState.win, DataManager.arrayState[SP]);
		screen = Harness.Do("tap btnBankruptExit");
		Assert.StartsWith("== Main ==", screen);
		for (int i = 1; i <= 3; i++) Assert.Contains("Level" + (SP + i) + "(open)", screen);
	}

	// The barbarian never lets the user choose: seven points stop at once.
	[Fact]
	public void BarbarianStopsTheUserAtSeven()
	{
		Deal(enumSpecial.barbarian);
		long wealth = DataManager.mlUserWealth;
		string screen = PlayToEight();
		Assert.False(Shown("popGoStopUser") || Shown("popGoStopSpecial"));
		Assert.True(Pm.IsUserWin);
		Assert.Contains("popResultSpecial/txtMoney: - 0냥", screen);
		// the popup shows no loss, and the win is paid: the mission text doesn't say a win earns nothing
		Assert.True(DataManager.mlUserWealth > wealth);
		Assert.DoesNotContain("얻는 돈이 없", GameText.specialMissionDetail[(int)enumSpecial.barbarian]);
		Assert.Equal(0, Pm.user.goCount);
	}

	// The user's first bbuck: the spirit and the barbarian pass it silently, the stupid one shows it and pays 7 x stake.
	[Theory]
	[InlineData(enumSpecial.spirit, false, 0)]
	[InlineData(enumSpecial.barbarian, false, 0)]
	[InlineData(enumSpecial.stupid, true, 7000)]
	public void UsersBbuckByCharacter(enumSpecial who, bool popup, long paid)
	{
		Deal(who);
		long wealth = DataManager.mlUserWealth, ai = DataManager.mlAIMoney;
		Table.Top("3");
		Harness.Do("card 2");
		Assert.Equal(1, Pm.user.bbuckCount);
		Assert.Equal(popup, Shown("popBBuckSpecial"));
		Assert.False(Shown("popBBuck"));
		if (popup) Harness.Do("tap btnOk");
		Assert.Equal(wealth + paid, DataManager.mlUserWealth);
		Assert.Equal(ai, DataManager.mlAIMoney);
		Assert.Equal(3, Table.FieldSlot(1).GetCount());
	}
}
