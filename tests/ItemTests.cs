// Items earned by rewarded video in the Skill scene; the item counting rules.
using UnityEngine;
using Xunit;

/// <summary>
/// Checks item counts through the Skill scene and through DataManager directly. Each start gives
/// every item three. A reward adds D.COUNT_REWARD up to D.MAX_ITEM. Counts are kept in PlayerPrefs,
/// so a restart on the same data folder reads them back.
/// </summary>
public class ItemTests
{
	[Fact]
	public void VideoEarnsItemsUpToTheCapAndCountsSurviveRestart()
	{
		Harness.Start("Title");
		Harness.Do("tap BtnStart");
		string screen = Harness.Do("tap BtnSkill");
		Assert.StartsWith("== Skill ==", screen);
		Assert.Contains("SkillManager/txt_gwang: 3개", screen);
		screen = Harness.Do("tap BtnEarn_gwang");
		Assert.Contains("[ad] reward video", Harness.Printed);
		Assert.Contains("[toast] " + GameText.strItem[(int)enumItem.gwang] + " 3개를 획득하셨습니다.", Harness.Printed);
		Assert.Contains("SkillManager/txt_gwang: " + (3 + D.COUNT_REWARD) + "개", screen);
		Assert.Contains("SkillManager/txt_pi: 3개", screen);
		// Starting one below the cap shows the reward is clipped: MAX_ITEM-1 plus COUNT_REWARD
		// still reads MAX_ITEM.
		DataManager.miItemMilgi = D.MAX_ITEM - 1;
		Assert.Contains("SkillManager/txt_milgi: " + D.MAX_ITEM + "개", Harness.Do("tap BtnEarn_milgi"));
		Assert.StartsWith("== Main ==", Harness.Do("tap BtnExit"));
		// The restart resets statics to their process-start values, so the counts shown can only
		// come from what was saved.
		Harness.Start("Skill", data: Harness.Data);
		Assert.Contains("SkillManager/txt_gwang: " + (3 + D.COUNT_REWARD) + "개", Program.Screen());
		Assert.Contains("SkillManager/txt_milgi: " + D.MAX_ITEM + "개", Program.Screen());
		Assert.StartsWith("== Main ==", Harness.Do("key escape"));
		Assert.Empty(Engine.Errors);
	}

	// Each item has its own counter: AddItem adds COUNT_REWARD up to MAX_ITEM, ReduceItem stops at 0.
	[Theory]
	[InlineData(enumItem.gwang)]
	[InlineData(enumItem.hongdan)]
	[InlineData(enumItem.chungdan)]
	[InlineData(enumItem.chodan)]
	[InlineData(enumItem.godori)]
	[InlineData(enumItem.pi)]
	[InlineData(enumItem.milgi)]
	public void ItemCountsAddCapAndReduceSeparately(enumItem item)
	{
		Harness.Start("Title");
		DataManager dm = DataManager.Instance;
		dm.AddItem(item);
		for (enumItem other = enumItem.gwang; other <= enumItem.milgi; other++)
			Assert.Equal(other == item ? 3 + D.COUNT_REWARD : 3, dm.GetItemCount(other));
		for (int i = 0; i < D.MAX_ITEM; i++) dm.AddItem(item);
		Assert.Equal(D.MAX_ITEM, dm.GetItemCount(item));
		Assert.Equal(D.MAX_ITEM - 1, dm.ReduceItem(item));
		// MAX_ITEM+2 reductions from MAX_ITEM-1 run past zero, and the count stops at 0.
		for (int i = 0; i < D.MAX_ITEM + 2; i++) dm.ReduceItem(item);
		Assert.Equal(0, dm.GetItemCount(item));
		// The key is "miItem" plus the enum name with its first letter upper-cased, e.g.
		// miItemGwang. The -1 default means the key must exist and hold 0.
		Assert.Equal(0, PlayerPrefs.GetInt("miItem" + char.ToUpper(item.ToString()[0]) + item.ToString().Substring(1), -1));
	}

	[Fact]
	public void UnknownItemAndMilgiDoNotCountAsUsableSkills()
	{
		Harness.Start("Title");
		DataManager dm = DataManager.Instance;
		// twenty is not a counted item: adding, counting and reducing it all give 0, and the other
		// items are left alone.
		dm.AddItem(enumItem.twenty);
		Assert.Equal(0, dm.GetItemCount(enumItem.twenty));
		Assert.Equal(0, dm.ReduceItem(enumItem.twenty));
		Assert.Equal(3, dm.GetItemCount(enumItem.gwang));
		// Every item before milgi is emptied, three each, so milgi alone can't make a skill
		// usable.
		for (enumItem it = enumItem.gwang; it < enumItem.milgi; it++)
			for (int i = 0; i < 3; i++) dm.ReduceItem(it);
		Assert.False(dm.CheckItemAvailable());
		dm.AddItem(enumItem.milgi);
		Assert.False(dm.CheckItemAvailable());
		dm.AddItem(enumItem.pi);
		Assert.True(dm.CheckItemAvailable());
	}
}
