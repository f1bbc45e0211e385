// The native test menu (UMenu scene) reaches the ad plugin and the device.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Taps the UMenu scene's buttons and reads the Printed lines for each ad, toast, alarm,
/// permission, dialog and link call. The permission flow runs in order: first asked with a notice,
/// then granted. The reward video comes last before exit.
/// </summary>
public class NativeTests
{
	static void Tap(params string[] buttons) { foreach (string b in buttons) Harness.Do("tap " + b); }

	[Fact]
	public void MenuButtonsReachAdsToastsDialogsAlarmsAndExit()
	{
		Harness.Start("UMenu");
		Tap("ButtonAd", "ButtonAd", "ButtonAd");
		// Three taps give two interstitials, so the ad is not shown on every tap.
		Assert.Equal(2, Harness.Printed.Count(l => l == "[ad] interstitial"));
		Tap("ShowToastS", "ShowToastL", "ShowToastST", "ShowToastLT");
		Assert.Equal(new[] { "short toast test", "long toast test", "short top toast test", "long top toast test" },
			Harness.Printed.Where(l => l.StartsWith("[toast] ")).Select(l => l.Substring(8)));
		Tap("SetAlarm", "SetAlarmRepeat", "CancelAlarm", "CancelAlarmRepeat");
		Assert.Contains("[android] SetAlarm(100, Alarm Test, Alarm Test 1 Minute later, 0)", Harness.Printed);
		Assert.Contains("[android] SetAlarmRepeat(101, Alarm Test, Alarm Test 1 Minute later Repeated in 15 min., 0, 900000)", Harness.Printed);
		Assert.Contains("[android] CancelAlarm([100])", Harness.Printed);
		Assert.Contains("[android] CancelAlarm([101])", Harness.Printed);

		// Printed is cleared so Last() refers only to this flow's lines.
		Harness.Printed.Clear();
		Tap("ButtonPermisison");
		Assert.StartsWith("[android] ShowNotice(알림, ", Harness.Printed.Last());
		Harness.Do("ok");
		// Confirming the notice requests the storage permission. Once granted, the button shows no
		// notice and "ok" has nothing to confirm.
		Assert.Equal("[android] RequestPermission(android.permission.WRITE_EXTERNAL_STORAGE)", Harness.Printed.Last());
		Harness.Printed.Clear();
		Tap("ShowNotice", "ButtonPermisison");
		Assert.DoesNotContain(Harness.Printed, l => l.Contains("ShowNotice"));
		Assert.False(Program.Command("ok"), "granted: no notice to confirm");

		Tap("ShowDialog");
		Assert.StartsWith("[android] ShowDialog(title, message, 확인, 취소, ", Harness.Printed.Last());
		Harness.Do("ok");
		// Confirming the dialog opens the app's store page.
		Assert.StartsWith("[open] https://play.google.com/store/apps/details?id=", Harness.Printed.Last());
		Assert.Empty(Engine.Errors);

		// The video's reward goes through DataManager.GiveReward (which also refreshes the Skill scene).
		Tap("ButtonAdVideo");
		Assert.Contains("[ad] reward video", Harness.Printed);
		Assert.Contains("[toast] " + GameText.strItem[(int)DataManager.rewardType] + " 3개를 획득하셨습니다.", Harness.Printed);
		Tap("ButtonExit");
		Assert.True(Engine.QuitRequested);
	}
}
