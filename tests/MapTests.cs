// The level map, its start/special/busy popups, the notices and settings, revivals; level progress.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the level map in Main and DataManager's level progress. Most tests start fresh from
/// Title, set DataManager statics and then tap. A restart on Harness.Data shows what Save and
/// PlayerPrefs keep, because each start resets statics. Level states (open, play, expire, reborn,
/// close, win, lose) and the D tables decide which popup a tap opens and which levels unlock next.
/// </summary>
public class MapTests
{
	/// <summary>
	/// Passing an earlier data folder makes this a restart: statics return to their process-start
	/// values and only saved values come back.
	/// </summary>
	static string ToMain(string data = null)
	{
		Harness.Start("Title", data: data);
		return Harness.Do("tap BtnStart");
	}

	static bool Shown(string name) { return Harness.Find(name) != null; }

	static DataManager Dm { get { return DataManager.Instance; } }

	[Fact]
	public void MapShowsEveryLevelAndOpenLevelStartsGame()
	{
		Assert.StartsWith("== Main ==", ToMain());
		// Every level object is active on the map at once, counted by its Level component.
		Assert.Equal(D.COUNT_LEVEL, Engine.Objects.Count(o => o.activeInHierarchy && o.GetComponent<Level>() != null));
		Assert.NotNull(Harness.Find("Level" + (D.COUNT_LEVEL - 1)));
		// On a fresh start Level1 is still closed, so this tap must open nothing.
		Harness.Do("tap Level1");
		Assert.False(Shown("PopStart"), "a closed level ignores the tap");
		string screen = Harness.Do("tap Level0");
		Assert.Contains("PopStart/txtLevel: 레벨 1", screen);
		Assert.Contains("PopStart/txtJob: 직업 : " + GameText.arrayName[0], screen);
		Assert.Contains("PopStart/txtStageMoney: 판돈 : 점 100냥", screen);
		Assert.Contains("PopStart/txtWealth: 재산 : 1만냥", screen);
		Assert.StartsWith("== Game ==", Harness.Do("tap PopStart/BtnLeft"));
		// Starting a level marks it as in play, and that state blocks taps on other levels.
		Assert.Equal(enumState.play, DataManager.arrayState[0]);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LevelTappedWhileAnotherIsInPlayGivesNotMultiAfterRestart()
	{
		ToMain();
		// The in-play state is saved and read back, so after the restart it still blocks the tap
		// on Level0, which stays open.
		DataManager.arrayState[4] = enumState.play;
		Dm.Save();
		ToMain(Harness.Data);
		string screen = Harness.Do("tap Level0");
		Assert.False(Shown("PopStart"));
		Assert.Contains("PopNotMulti/txtLevel: [레벨 5]", screen);
		Assert.Equal(enumState.open, DataManager.arrayState[0]);
		Harness.Do("tap PopNotMulti/BtnLeft");
		// The popup's left button scrolls the map so the level in play sits at the origin: the
		// map's y is the negative of Level4's local y.
		Assert.Equal(-Harness.Find("Level4").transform.localPosition.y, Harness.Get<MainManager>().trMap.localPosition.y);
	}

	[Fact]
	public void SpecialLevelDrawsCharacterAndPopSpecialStartsGame()
	{
		Harness.Start("Title");
		// The first special entry in LEVEL_TYPE is opened by hand before Main is built.
		int sp = Array.IndexOf(D.LEVEL_TYPE, enumType.special);
		DataManager.arrayState[sp] = enumState.open;
		Harness.Do("tap BtnStart");
		string screen = Harness.Do("tap Level" + sp);
		enumSpecial who = DataManager.arrayChar[sp];
		// The tap draws a character, and it must be a real one, below the none sentinel.
		Assert.True(who < enumSpecial.none);
		Assert.Equal(enumState.play, DataManager.arrayState[sp]);
		Assert.Contains("PopSpecial/txtName: " + GameText.specialName[(int)who], screen);
		Assert.Contains("PopSpecial/txtStageMoney: 1,000냥", screen);
		Assert.StartsWith("== Game ==", Harness.Do("tap PopSpecial/BtnLeft"));
	}

	[Theory]
	[InlineData(enumMainPopType.king, "PopKing")]
	[InlineData(enumMainPopType.upgrade, "PopGradeUp")]
	[InlineData(enumMainPopType.review, "PopReview")]
	[InlineData(enumMainPopType.bankrupt, "PopWelcome")]
	public void MainNoticeOpensItsPopupOnce(enumMainPopType type, string pop)
	{
		Harness.Start("Title");
		// Wealth is set to zero so the bankrupt handout shows as exactly 10000.
		DataManager.mlUserWealth = 0;
		DataManager.mainPopType = type;
		Harness.Do("tap BtnStart");
		Assert.True(Shown(pop));
		// Showing the notice consumes it, so mainPopType returns to none.
		Assert.Equal(enumMainPopType.none, DataManager.mainPopType);
		bool bankrupt = type == enumMainPopType.bankrupt;
		// Only the bankrupt notice pays and toasts the 1만냥 handout.
		Assert.Equal(bankrupt, Harness.Printed.Contains("[toast] 개평 1만냥 수령!"));
		Assert.Equal(bankrupt ? 10000 : 0, DataManager.mlUserWealth);
		// only the king notice stays until its restart
		ToMain(Harness.Data);
		Assert.Equal(type == enumMainPopType.king, Shown(pop));
		if (type != enumMainPopType.king) return;
		// The king popup's left button clears the notice, so the next restart shows nothing.
		Harness.Do("tap PopKing/BtnLeft");
		ToMain(Harness.Data);
		Assert.False(Shown(pop));
	}

	[Fact]
	public void ReviewedPlayerIsNotAskedAgain()
	{
		Harness.Start("Title");
		// mbReviewed overrides a pending review notice.
		DataManager.mbReviewed = true;
		DataManager.mainPopType = enumMainPopType.review;
		Harness.Do("tap BtnStart");
		Assert.False(Shown("PopReview"));
	}

	[Fact]
	public void SettingsAreKeptAcrossRestartAndBackKeyClosesThem()
	{
		string[] toggles = { "BtnBGM", "BtnSound", "BtnSpeed", "BtnFullScreen", "BtnHandDisplay" };
		ToMain();
		Harness.Do("tap BtnSetting");
		// One tap on each toggle turns every flag off and moves speed to index 0, whose value is
		// CARD_SPEED[0].
		foreach (string b in toggles) Harness.Do("tap " + b);
		Assert.False(DataManager.mbBGM || DataManager.mbSound || DataManager.mbFullScreen || DataManager.mbHandSize);
		Assert.Equal(D.CARD_SPEED[0], DataManager.mfCardSpeed);
		ToMain(Harness.Data);
		string screen = Harness.Do("tap BtnSetting");
		Assert.False(DataManager.mbBGM || DataManager.mbSound || DataManager.mbFullScreen || DataManager.mbHandSize);
		Assert.Equal(0, DataManager.miSpeed);
		foreach (string b in toggles)
		{
			// After the restart each toggle shows only its off child.
			Assert.Contains("PopSetting/" + b + "/off: 꺼짐", screen);
			Assert.DoesNotContain("PopSetting/" + b + "/on:", screen);
		}
		Harness.Do("key escape");
		Assert.False(Shown("PopSetting"));
	}

	[Fact]
	public void BeatenLevelRevivesAfterItsDateAndRestartsWithRebornStake()
	{
		int lv = D.COUNT_LEVEL - 4;
		Harness.Start("Title");
		// curPlayLevel equal to miUserLevel makes this level the player's frontier.
		DataManager.curPlayLevel = DataManager.miUserLevel = lv;
		// Beating the level expires it and prints one revival alarm.
		Dm.ProcessEnemyBankrupt();
		Assert.Equal(enumState.expire, DataManager.arrayState[lv]);
		string alarm = Harness.Printed.Single(l => l.StartsWith("[android] SetAlarm("));
		// The groups are the alarm id (the level index), the shown level number, the level name
		// and the seconds until revival.
		Match m = Regex.Match(alarm, @"^\[android\] SetAlarm\((\d+), Gostop King, 부활하였습니다! 레벨(\d+) (.+), (\d+)\)$");
		Assert.True(m.Success, alarm);
		Assert.Equal(lv + "|" + D.LEVEL_SHOW[lv] + "|" + GameText.arrayName[lv], m.Groups[1] + "|" + m.Groups[2] + "|" + m.Groups[3]);
		// The delay must be three to seven days, 259199 to 604800 seconds. The lower bound is one
		// second short to allow for time passing.
		Assert.InRange(int.Parse(m.Groups[4].Value), 3 * 86400 - 1, 7 * 86400);
		ToMain(Harness.Data);
		Assert.Equal(enumState.expire, DataManager.arrayState[lv]);
		// Moving the first revival date one minute into the past makes the next start treat it as
		// due.
		PlayerPrefs.SetString("R_date0", DateTime.Now.AddMinutes(-1).ToBinary().ToString());
		PlayerPrefs.Save();
		ToMain(Harness.Data);
		// A due revival turns the level reborn, cancels its alarm and shows the reborn mark.
		Assert.Equal(enumState.reborn, DataManager.arrayState[lv]);
		Assert.Contains("[android] CancelAlarm([" + lv + "])", Harness.Printed);
		Assert.True(Harness.Find("Level" + lv).transform.Find("reborn").gameObject.activeSelf);
		string screen = Harness.Do("tap Level" + lv);
		// A reborn level stakes 10,000,000. The computer's money divided by that must appear as
		// text within "5000 7000 9000".
		Assert.Contains("판돈 : 점 10000000냥", screen);
		Assert.Contains(DataManager.mlAIMoney / 10000000 + "", "5000 7000 9000");
		// played, it stays in play after a restart; a revival the king's restart cancelled never comes
		Harness.Do("tap PopStart/BtnLeft");
		Dm.Save();	// as the round's end does
		ToMain(Harness.Data);
		Assert.Equal(enumState.play, DataManager.arrayState[lv]);
		Dm.ProcessEnemyBankrupt();
		Dm.RestartFullGame();
		PlayerPrefs.SetString("R_date0", DateTime.Now.AddMinutes(-1).ToBinary().ToString());
		PlayerPrefs.Save();
		ToMain(Harness.Data);
		Assert.Equal(enumState.close, DataManager.arrayState[lv]);
	}

	// Beating a normal level: the next opens and the notice follows, only at the player's frontier.
	[Theory]
	[InlineData(10, 10, enumMainPopType.upgrade, true)]
	[InlineData(5, 5, enumMainPopType.review, true)]
	[InlineData(9, 9, enumMainPopType.none, true)]
	[InlineData(2, 8, enumMainPopType.none, false)]
	[InlineData(D.COUNT_LEVEL - 1, D.COUNT_LEVEL - 2, enumMainPopType.king, false)]
	[InlineData(D.COUNT_LEVEL - 1, D.COUNT_LEVEL - 1, enumMainPopType.none, false)]
	public void EnemyBankruptOpensNextAndNotice(int level, int userLevel, enumMainPopType pop, bool opens)
	{
		Harness.Start("Title");
		DataManager.curPlayLevel = level;
		DataManager.miUserLevel = userLevel;
		Dm.ProcessEnemyBankrupt();
		Assert.Equal(pop, DataManager.mainPopType);
		// miUserLevel never falls: Max(level, userLevel). For example, level 2 at user level 8
		// stays 8.
		Assert.Equal(Math.Max(level, userLevel), DataManager.miUserLevel);
		// The last level has no next level to check. Beating it from one below gives the king
		// notice, and beating it again gives none.
		if (level + 1 < D.COUNT_LEVEL) Assert.Equal(opens, DataManager.arrayState[level + 1] == enumState.open);
		if (pop != enumMainPopType.upgrade) return;
		string screen = Harness.Do("tap BtnStart");
		// Level 10 crosses a grade step, so the popup names the old grade and the new one.
		Assert.Contains("PopGradeUp/txtBefore: 초보", screen);
		Assert.Contains("PopGradeUp/txtAfter: 하수", screen);
	}

	// A special level settles after three rounds: a spirit win opens three levels, other results one.
	[Theory]
	[InlineData(enumSpecial.spirit, 2, 1, enumState.win, 3, enumMainPopType.none)]
	[InlineData(enumSpecial.barbarian, 2, 1, enumState.win, 1, enumMainPopType.none)]
	[InlineData(enumSpecial.stupid, 1, 2, enumState.lose, 1, enumMainPopType.none)]
	[InlineData(enumSpecial.spirit, 2, 2, enumState.lose, 1, enumMainPopType.none)]
	[InlineData(enumSpecial.spirit, 1, 1, enumState.play, 0, enumMainPopType.none)]
	public void SpecialLevelSettles(enumSpecial who, int win, int lose, enumState state, int opened, enumMainPopType pop)
	{
		Harness.Start("Title");
		int sp = Array.IndexOf(D.LEVEL_TYPE, enumType.special);
		DataManager.curPlayLevel = sp;
		DataManager.arrayState[sp] = enumState.play;
		DataManager.arrayChar[sp] = who;
		DataManager.countSpecialWin = win;
		DataManager.countSpecialLose = lose;
		// At 1-1 neither side has two wins, so the level stays in play and nothing opens. At 2-2 a
		// spirit counts as lost and opens one level.
		Dm.ProcessSpecialWinLose();
		Assert.Equal(state, DataManager.arrayState[sp]);
		// Counts open levels among the four after sp. A spirit win opens three, which is why a
		// special level must lie before COUNT_LEVEL-3.
		Assert.Equal(opened, Enumerable.Range(sp + 1, 4).Count(i => DataManager.arrayState[i] == enumState.open));
		Assert.Equal(pop, DataManager.mainPopType);
	}

	// The tables the progress rules rest on: grades rise by one at the level before IDX_LEVELUP, each grade's stake, no special
	// level where OpenNextThree would run past the end, a special level shows its neighbour's number.
	[Fact]
	public void LevelTablesAgreeWithProgressRules()
	{
		Harness.Start("Title");
		Assert.Equal(D.COUNT_LEVEL, D.LEVEL_TYPE.Length);
		for (int i = 1; i < D.COUNT_LEVEL; i++)
		{
			// step is the grade change from level i-1 to level i. CheckLevelUp(i+1) must be true
			// exactly when that step is 1, and no step may skip a grade.
			int step = Dm.GetGradeByLevel(i) - Dm.GetGradeByLevel(i - 1);
			Assert.Equal(step == 1, Dm.CheckLevelUp(i + 1));
			Assert.InRange(step, 0, 1);
			if (D.LEVEL_TYPE[i] == enumType.special)
			{
				Assert.True(i < D.COUNT_LEVEL - 3);
				// A special level shows the same number as the level before it.
				Assert.Equal(D.LEVEL_SHOW[i - 1], D.LEVEL_SHOW[i]);
			}
		}
		Assert.Equal(enumType.normal, D.LEVEL_TYPE[0]);
		Assert.Equal(GameText.grades.Length - 1, Dm.GetGradeByLevel(D.COUNT_LEVEL - 1));
		foreach (int first in D.IDX_LEVELUP)
		{
			Dm.InitLevel(first);
			// The first level of each grade stakes 10^(2+grade): grade 0 gives 100, grade 1 gives
			// 1000.
			Assert.Equal((long)Math.Pow(10, 2 + Dm.GetGradeByLevel(first)), DataManager.mlStageMoney);
		}
	}
}
