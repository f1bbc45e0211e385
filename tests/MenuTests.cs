// The in-game slide menu, back and home keys, captured-card panels, skills, auto play, share and exit.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the Game scene from RoundTests' fixed deal and taps the menu, panel, skill and auto
/// buttons. Results are read from component fields (isInside, slot counts, PlayManager flags) as
/// well as from the screen print and Printed. Settings changed in the menu are checked again after
/// a restart on the same data folder.
/// </summary>
public class MenuTests
{
	static PlayManager Pm { get { return PlayManager.Instance; } }

	static bool Shown(string name) { return Harness.Find(name) != null; }

	/// <summary>
	/// Every test here starts from RoundTests' fixed deal with the user to move.
	/// </summary>
	static void Deal() { Table.Deal(RoundTests.USER, RoundTests.ENEMY, RoundTests.FIELD, RoundTests.CENTER); }

	[Fact]
	public void SlideMenuChangesSettingsAndTheBackKeyTogglesIt()
	{
		Deal();
		SlideMenu menu = Harness.Get<SlideMenu>();
		bool sound = DataManager.mbSound;
		// The starting values are kept so each tapped control can be shown changed, whatever it
		// started at.
		int speed = DataManager.miSpeed, background = DataManager.miBackground;
		Harness.Do("tap BtnMenuOpen");
		Assert.True(menu.isInside);
		Harness.Do("tap BtnMenuSound");
		Harness.Do("tap BtnMenuSpeed");
		Harness.Do("tap BtnMenuBackground");
		Assert.Equal(!sound, DataManager.mbSound);
		Assert.NotEqual(speed, DataManager.miSpeed);
		Assert.NotEqual(background, DataManager.miBackground);
		// Only the state child named after the current index is active.
		Assert.True(menu.transform.Find("BtnMenuSpeed/state" + DataManager.miSpeed).gameObject.activeSelf);
		Assert.True(menu.transform.Find("BtnMenuBackground/state" + DataManager.miBackground).gameObject.activeSelf);
		Harness.Do("tap BtnMenuBack");
		Assert.False(menu.isInside);
		// With the menu closed, escape opens it and a second escape closes it.
		Harness.Do("key escape");
		Assert.True(menu.isInside);
		Harness.Do("key escape");
		Assert.False(menu.isInside);
		(bool, int, int) now = (DataManager.mbSound, DataManager.miSpeed, DataManager.miBackground);
		// The restart on the same data shows all three menu settings were saved.
		Harness.Start("Title", data: Harness.Data);
		Assert.Equal(now, (DataManager.mbSound, DataManager.miSpeed, DataManager.miBackground));
	}

	// With a result up the back key leaves the menu alone; home saves and quits.
	[Fact]
	public void BackKeyIsIgnoredOverTheResultAndHomeQuits()
	{
		RoundTests.ToGoStop();
		Harness.Do("tap btnStop");
		// With the result up, escape neither opens the menu nor closes popResult.
		Harness.Do("key escape");
		Assert.False(Harness.Get<SlideMenu>().isInside);
		Assert.True(Shown("popResult"));
		Harness.Do("key home");
		Assert.True(Engine.QuitRequested);
	}

	[Theory]
	[InlineData("BtnMenuExit", "== Main ==")]
	[InlineData("BtnMenuItem", "== Skill ==")]
	[InlineData("BtnMenuRank", "[android] ShowLeaderboardUI(")]
	[InlineData("BtnMenuShare", "[android] SendShare(Gostop King, ")]
	[InlineData("BtnMenuUpdate", "[open] market://details?id=")]
	[InlineData("BtnMenuMoreGames", "[open] market://dev?id=")]
	[InlineData("BtnShare", "[android] SendShareCapture(Gostop King, ")]
	[InlineData("BtnExit", "[ad] interstitial")]
	public void ButtonsReachTheirTarget(string button, string seen)
	{
		Deal();
		string screen = Harness.Do("tap " + button);
		// A button either changes scene, matched against the screen's first line, or reaches a
		// platform call seen in Printed. On failure the Printed lines are shown.
		Assert.True(screen.StartsWith(seen) || Harness.Printed.Any(l => l.StartsWith(seen)), string.Join("\n", Harness.Printed));
		Assert.Empty(Engine.Errors);
	}

	// The taken-card rows open panels listing each side's cards by kind.
	[Fact]
	public void CapturedCardPanelsListTheTakenCards()
	{
		Deal();
		// Card 2 captures field card 0, so the user holds 0 as a twenty and 2 as a one. The
		// computer's reply captures 16 and 19.
		Harness.Do("card 2");
		UserPanel up = Harness.Get<UserPanel>();
		EnemyPanel ep = Harness.Get<EnemyPanel>();
		Harness.Do("tap BtnAlphaUser");
		Assert.True(up.isInside);
		Assert.Equal("card0", up.objTwenty.transform.Find("card1").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("card2", up.objOne.transform.Find("card1").GetComponent<SpriteRenderer>().sprite.name);
		// Only one one-card is held, so the second slot stays hidden.
		Assert.False(up.objOne.transform.Find("card2").gameObject.activeSelf);
		Harness.Do("tap btnBackUser");
		Assert.False(up.isInside);
		Harness.Do("tap BtnAlphaEnemy");
		Assert.True(ep.isInside);
		Assert.Equal("card16", ep.objTen.transform.Find("card1").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("card19", ep.objOne.transform.Find("card1").GetComponent<SpriteRenderer>().sprite.name);
		Harness.Do("tap btnBackEnemy");
		Assert.False(ep.isInside);
	}

	// A skill takes a card of its kind from the computer and uses up one item; only kinds it holds are offered.
	[Fact]
	public void SkillsStealFromTheComputer()
	{
		Deal();
		// The computer is given 40, a twenty, and 22, so only the gwang and pi skills are offered.
		Table.Give(Pm.enemy, "40 22");
		Harness.Do("tap BtnSkillMenu");
		Assert.True(Shown("btnGwang") && Shown("btnPi") && !Shown("btnHongdan") && !Shown("btnGodori"));
		Harness.Do("tap btnGwang");
		Assert.False(Shown("popSkill"));
		// The stolen twenty lands in the user's twenty slot, and the gwang count drops from three
		// to two.
		Assert.Equal("40", Table.Of(Pm.user.slotTwenty));
		Assert.Equal(0, Pm.enemy.slotTwenty.GetCount());
		Assert.Equal(2, DataManager.Instance.GetItemCount(enumItem.gwang));
		Harness.Do("tap BtnSkillMenu");
		Assert.False(Shown("btnGwang"));
		Harness.Do("tap btnPi");
		Assert.Equal("22", Table.Of(Pm.user.slotOne));
		Harness.Do("tap BtnSkillMenu");
		// With nothing of either kind left, the menu stays closed and a toast is shown instead.
		Assert.False(Shown("popSkill"));
		Assert.Contains("[toast] 상대방에게 기술을 사용할 패가 없는 듯 하오.", Harness.Printed);
	}

	// Auto play: the computer plays the user's turns until it is stopped, then the user's hand waits for a tap.
	[Fact]
	public void AutoPlaysTheUsersTurnsUntilStopped()
	{
		Deal();
		// Program.Command runs without Settle, so only "wait 4" drives the auto play.
		Program.Command("tap BtnAuto");
		Assert.True(Pm.isAutoMode);
		Program.Command("wait 4");
		Program.Command("tap BtnAutoStop");
		Assert.False(Pm.isAutoMode);
		string screen = Harness.Do("show");
		// The hand starts with ten cards, so fewer shows auto play took at least one user turn.
		Assert.True(Pm.user.GetRemainCount() < 10);
		Assert.True(Pm.IsUserTurn);
		Assert.Contains("your hand (* playable, + matches field): ", screen);
		// Skipping the first 40 characters drops the legend's own '*', so a star found after that
		// marks a card.
		Assert.Contains("*", screen.Split('\n').Last(l => l.StartsWith("your hand")).Substring(40));
		Assert.Empty(Engine.Errors);
	}

	// A grow-in popup grows its panel, not itself, and flattens it again on a button; a fade runs again on reuse.
	[Fact]
	public void PopupGrowsItsPanelAndAFadeRunsAgain()
	{
		Harness.Start("Title");
		// The root is built inactive so the panel is parented and scaled before AbPopup's enable
		// runs.
		GameObject root = new GameObject("pop");
		root.SetActive(false);
		AbPopup pop = root.AddComponent<AbPopup>();
		pop.objPanel = new GameObject("panel");
		pop.objPanel.transform.parent = root.transform;
		pop.objPanel.transform.localScale = new Vector3(2, 3, 1);
		root.SetActive(true);
		Program.Settle();
		// Growing ends at the panel's own scale (y 3) and leaves the root at 1.
		Assert.Equal(3, pop.objPanel.transform.localScale.y);
		Assert.Equal(1, root.transform.localScale.x);
		pop.SelectLeft();
		Program.Settle();
		Assert.False(root.activeSelf);
		// SelectLeft deactivates the root and flattens the panel's y to 0.
		Assert.Equal(0, pop.objPanel.transform.localScale.y);

		GameObject go = new GameObject("fade");
		go.AddComponent<SpriteRenderer>();
		FadeOut fade = go.AddComponent<FadeOut>();
		fade.StartFadeOut();
		Program.Command("wait 1");
		Assert.False(go.activeSelf);
		go.SetActive(true);
		fade.StartFadeOut();
		Engine.Frame();
		// On reuse the fade starts over instead of ending at once, so after one frame the object
		// is still active.
		Assert.True(go.activeSelf);
	}
}
