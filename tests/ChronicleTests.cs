// The chronicle (History scene), cloud save and load, leaderboard, cloud wealth on the title, the hidden
// recovery restore; the saved-game bytes and the binder that reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading.Tasks;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ChronicleTests
{
	static DataManager Dm { get { return DataManager.Instance; } }

	// The same player on a new phone: fresh local data, the server's files (gpgs/) as they were.
	static void NewPhoneWithServerOf(string oldData)
	{
		// Start runs first, so Harness.Data already names the new empty folder, which then
		// receives only the gpgs files.
		Harness.Start("Title");
		string from = Path.Combine(oldData, "gpgs");
		foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(Harness.Data, "gpgs", Path.GetRelativePath(from, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
	}

	/// <summary>
	/// Signs in with BtnGoogle only when asked, then goes from Title to History and returns the
	/// text Harness.Do gives for the last tap.
	/// </summary>
	static string ToHistory(bool signIn)
	{
		if (signIn) Harness.Do("tap BtnGoogle");
		Harness.Do("tap BtnStart");
		return Harness.Do("tap BtnHistory");
	}

	[Fact]
	public void ChronicleShowsStartLineThenOneTextPerRecordAfterKingRestart()
	{
		Harness.Start("Title");
		string screen = ToHistory(false);
		Assert.StartsWith("== History ==", screen);
		Assert.Contains("HistoryManager/txtStart: 연대기에 저장된 정보가 없습니다.\n", screen);
		// With 3 wins, 1 draw and 1 loss, the record below shows 75%, which is 3 of the 4 decided
		// games; 123,450,000 shows as 1억 2345만.
		DataManager.miWinCount = 3;
		DataManager.miDrawCount = 1;
		DataManager.miLoseCount = 1;
		DataManager.mlWinMoney = 123450000;
		// With mainPopType set to king, BtnExit opens PopKing, and its left button closes the run
		// into one record and starts over.
		DataManager.mainPopType = enumMainPopType.king;
		Harness.Do("tap BtnExit");
		Harness.Do("tap PopKing/BtnLeft");
		Assert.Equal(1, DataManager.miRestartCount);
		Assert.Equal(0, DataManager.miWinCount);
		screen = Harness.Do("tap BtnHistory");
		string today = DateTime.Now.ToString("yyyy.MM.dd");
		Assert.Contains(string.Format("HistoryManager/txtStart: 기록시작 {0}년 {1}월 (현재 1대 맞고왕)\n",
			U.GetGanjiYear(DateTime.Now.Year), DateTime.Now.Month), screen);
		Assert.Contains("HistoryManager/txtHistory0: 1대왕 (" + today + "~" + today + ") / 총 3승 1무 1패 / 1억 2345만냥 획득 / 승률 75%\n", screen);
		Assert.DoesNotContain("txtHistory1", screen);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RecordsKeepOnlyTheLatestMaxRecord()
	{
		Harness.Start("Title");
		// Wins run from 1 to MAX_RECORD + 1, and after the reload the MAX_RECORD records start at
		// 2, so the oldest one was dropped.
		for (int i = 1; i <= D.MAX_RECORD + 1; i++)
		{
			DataManager.miWinCount = i;
			Dm.AddRecordAndReset();
		}
		Dm.Save();
		Harness.Start("Title", data: Harness.Data);
		Assert.Equal(D.MAX_RECORD, DataManager.miRecordCount);
		Assert.Equal(Enumerable.Range(2, D.MAX_RECORD), DataManager.mlRecord.Select(r => r.win));
	}

	[Fact]
	public void CloudSaveThenNewPhoneLoadsProgressBack()
	{
		Harness.Start("Title");
		DataManager.miRestartCount = 4;
		DataManager.mlUserWealth = 123456789;
		DataManager.miUserLevel = 4;
		for (int i = 0; i < 5; i++) DataManager.arrayState[i] = enumState.expire;
		DataManager.arrayState[5] = enumState.open;
		DataManager.miItemGodori = 9;
		DataManager.miWinCount = 12;
		Dm.Save();
		ToHistory(true);
		string screen = Harness.Do("tap BtnSave");
		// The first save finds nothing on the server and says so in a toast.
		Assert.Contains("[toast] 저장된 데이타가 없습니다.", Harness.Printed);
		Assert.Contains("PopSavedGameSave/txtPlayTime: 총 놀이 시간 0시간 0분", screen);
		Harness.Do("tap PopSavedGameSave/BtnOk");
		Assert.Contains("[toast] 서버에 안전하게 저장되었습니다.", Harness.Printed);

		// Harness.Data is read before the helper restarts, so it still names the old folder.
		NewPhoneWithServerOf(Harness.Data);
		ToHistory(false);
		// When not signed in, Load only asks for a Google login; the test then restarts and signs
		// in.
		Harness.Do("tap BtnLoad");
		Assert.Contains("[toast] 구글에 로그인한 뒤에 이용해 주세요.", Harness.Printed);
		Harness.Do("tap BtnExit");
		Harness.Start("Title", data: Harness.Data);
		ToHistory(true);
		screen = Harness.Do("tap BtnLoad");
		// The server line shows 4 restarts, 123,456,789, level 4 as the fifth name and 12 wins;
		// the local line shows the new phone's 0 restarts, 10,000 and first level.
		Assert.Contains("PopSavedGameLoad/txtRecordServer: 총 4회 / 1억 2345만 6789냥 / 5번째 " + GameText.arrayName[4] + " / 12승0무0패 / ", screen);
		Assert.Contains("PopSavedGameLoad/txtRecordLocal: 총 0회 / 1만냥 / 1번째 " + GameText.arrayName[0] + " / 0승0무0패\n", screen);
		Harness.Do("tap PopSavedGameLoad/ButtonLoad");
		Assert.Contains("[toast] 저장된 게임을 성공적으로 로드하였습니다.", Harness.Printed);
		Harness.Start("Title", data: Harness.Data);
		Assert.Equal(123456789, DataManager.mlUserWealth);
		Assert.Equal((4, 4, 9, 12), (DataManager.miRestartCount, DataManager.miUserLevel, DataManager.miItemGodori, DataManager.miWinCount));
		Assert.Equal(enumState.open, DataManager.arrayState[5]);
		Assert.Equal(enumState.close, DataManager.arrayState[6]);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WinReachesLeaderboardAndTitleCloudRestoresWealth()
	{
		Harness.Start("Title");
		// When not signed in, the popup finds nothing and OK keeps the starting 10,000.
		string screen = Harness.Do("tap BtnCloud");
		Assert.Contains("PopCloud/txtSubTitle: 찾을 재산이 없거나, 연통이 닿지 않았소.", screen);
		Harness.Do("tap PopCloud/BtnOk");
		Assert.Equal(10000, DataManager.mlUserWealth);
		Harness.Do("tap BtnGoogle");
		// Once signed in, +50,000 brings wealth to 60,000, which the leaderboard UI lists first.
		Dm.AddUserMoney(50000);
		Harness.Do("tap BtnStart");
		Harness.Do("tap BtnHistory");
		Harness.Do("tap BtnRank");
		Assert.Contains("[android] ShowLeaderboardUI(YOUR_LEADERBOARD_ID)", Harness.Printed);
		Assert.Contains("[android]   1. " + PlayGamesPlatform.LocalName + " 60000", Harness.Printed);

		// The new phone holds 10,000 locally and 60,000 on the server; OK goes back to Title and
		// keeps the saved amount.
		NewPhoneWithServerOf(Harness.Data);
		Harness.Do("tap BtnGoogle");
		screen = Harness.Do("tap BtnCloud");
		Assert.Contains("PopCloud/txtWealth: 10,000냥", screen);
		Assert.Contains("PopCloud/txtWealthSaved: 60,000냥", screen);
		Assert.StartsWith("== Title ==", Harness.Do("tap PopCloud/BtnOk"));
		Harness.Start("Title", data: Harness.Data);
		Assert.Equal(60000, DataManager.mlUserWealth);
		Assert.Empty(Engine.Errors);
	}

	// A win adds to wealth (capped, never overflowing), best wealth only rises and reaches the board, a new best
	// single win counts as a record only after the first.
	[Fact]
	public void WinsAndLossesKeepBestWealthOnTheBoard()
	{
		Harness.Start("Title");
		MyGoogle.Instance.StartLogin();
		// Starting from 10,000, +5,000 is the first win and gives false, +7,000 beats it and gives
		// true, and +1,000 does not; wealth and best wealth reach 23,000.
		Assert.False(Dm.AddUserMoney(5000));
		Assert.True(Dm.AddUserMoney(7000));
		Assert.False(Dm.AddUserMoney(1000));
		// Losing more than is held gives 0, and best wealth stays at 23,000.
		Assert.Equal(0, Dm.ReduceUserMoney(1000000));
		Assert.Equal(23000, DataManager.mlUserBestWealth);
		Dm.AddUserMoney(100);
		// Wealth is now 100, yet after Program.Settle the board holds 23,000, the best wealth
		// rather than the current one.
		MyGoogle.Instance.LoadUserScore(Harness.Get<PopCloud>().gameObject, "ResetText", "YOUR_LEADERBOARD_ID");
		Program.Settle();
		Assert.Equal(23000, MyGoogle.Instance.rankUser.score);
		// Adding long.MaxValue to 100 would overflow, so wealth and win money stop at 9×10^18;
		// five AddUserMoney calls give five wins.
		Dm.AddUserMoney(long.MaxValue);
		Assert.Equal(9000000000000000000L, DataManager.mlUserWealth);
		Assert.Equal(9000000000000000000L, DataManager.mlWinMoney);
		Assert.Equal(5, DataManager.miWinCount);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Listens under /cs/ on loopback: /cs/100 gets the page and other paths get an empty body;
	/// Close ends the loop by making GetContextAsync throw.
	/// </summary>
	static HttpListener Serve(int port, string page)
	{
		HttpListener l = new HttpListener();
		l.Prefixes.Add("http://127.0.0.1:" + port + "/cs/");
		l.Start();
		Task.Run(async () =>
		{
			while (l.IsListening)
			{
				HttpListenerContext c;
				try { c = await l.GetContextAsync(); } catch { return; }
				byte[] b = Encoding.UTF8.GetBytes(c.Request.Url.AbsolutePath == "/cs/100" ? page : "");
				c.Response.OutputStream.Write(b, 0, b.Length);
				c.Response.Close();
			}
		});
		return l;
	}

	/// <summary>
	/// Port 0 lets the OS pick a free port, and stopping at once frees it for HttpListener to take.
	/// </summary>
	static int FreePort()
	{
		var t = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
		t.Start();
		int port = ((IPEndPoint)t.LocalEndpoint).Port;
		t.Stop();
		return port;
	}

	// Five taps on the hidden button open the recovery popup, which reads the player's count from the page.
	[Theory]
	[InlineData("공지\n{시작}\n{G10000000000000000001}7{/G10000000000000000001}\n{G2}5{/G2}", "데이터를 복원하시겠습니까?", 7)]
	[InlineData("공지\n{시작}\n{G2}5{/G2}", "복원할 데이터가 없습니다.", -1)]
	[InlineData(null, "인터넷 연결을 확인해 주세요.", -1)]
	public void HiddenRecoveryReadsThePage(string page, string question, int count)
	{
		Harness.Start("Title");
		int port = FreePort();
		Engine.HostMap["settings.example"] = "127.0.0.1:" + port;
		// With no page there is no server, so the request fails and the popup shows the connection
		// message.
		HttpListener server = page == null ? null : Serve(port, page);
		try
		{
			ToHistory(true);
			for (int i = 0; i < 4; i++) Harness.Do("tap BtnHidden");
			Assert.Null(Harness.Find("CSPopup"));
			string screen = Harness.Do("tap BtnHidden");
			// Only the tag with this player's id counts: the first page offers 7, and a page with
			// only G2 has nothing to restore.
			Assert.Contains("CSPopup/txtPlayerID: 사용자 : G10000000000000000001", screen);
			Assert.Contains("CSPopup/txtKingLocal: 맞고왕 등극 총 0회", screen);
			Assert.Contains("CSPopup/txtQuestion: " + question, screen);
			if (count < 0) { DataManager.miRestartCount = count = 2; Dm.Save(); }	// nothing to restore: OK keeps it
			else Assert.Contains("CSPopup/txtKing: 맞고왕 등극 총 " + count + "회", screen);
			Harness.Do("tap CSPopup/BtnOk");
			Assert.Null(Harness.Find("CSPopup"));
			Harness.Start("Title", data: Harness.Data);
			// After OK and a reload, the count is 7 from the page, or the 2 saved above when
			// nothing was restored.
			Assert.Equal(count, DataManager.miRestartCount);
		}
		finally { server?.Close(); }
	}

	// Everything GetDataForSave writes comes back through the bytes, and ReplaceDataBySavedGames puts each
	// value back where GetDataForSave read it.
	[Fact]
	public void SavedGameBytesRoundTripEveryField()
	{
		Harness.Start("Title");
		int n = 1;
		// Each settable public static int gets 1, 2, 3 and so on, and each long gets 10^12 plus
		// the next number, so a value put back in the wrong field fails the comparison.
		foreach (FieldInfo f in typeof(DataManager).GetFields(BindingFlags.Static | BindingFlags.Public))
		{
			if (f.IsLiteral || f.IsInitOnly) continue;
			if (f.FieldType == typeof(int)) f.SetValue(null, n++);
			else if (f.FieldType == typeof(long)) f.SetValue(null, 1000000000000L + n++);
		}
		DataManager.msStartDate = "11";
		DataManager.msRecordStart = "22";
		DataManager.miUserLevel = 3;
		DataManager.arrayState[7] = enumState.win;
		DataManager.arrayChar[7] = enumSpecial.stupid;
		DataManager.mlRecord.Add(new S_Record { start = "1", end = "2", win = 3, draw = 4, lose = 5, winMoney = 6, line = 7 });
		PlayerData sent = Dm.GetDataForSave();
		byte[] bytes = MySavedGame.Instance.ClassToByteArray(sent);
		// Restarts before applying the bytes, so the test compares what was sent with what
		// ReplaceDataBySavedGames puts back.
		Harness.Start("Title");
		Dm.SetDataFromSavedGames(bytes);
		Dm.ReplaceDataBySavedGames();
		PlayerData again = Dm.GetDataForSave();
		again.totalPlayTime = sent.totalPlayTime;
		foreach (PropertyInfo p in typeof(PlayerData).GetProperties())
			Assert.True(Equals(p.GetValue(sent), p.GetValue(again)), p.Name);
		Assert.Equal(sent.arrayState, again.arrayState);
		Assert.Equal(sent.arrayChar, again.arrayChar);
		Assert.Equal(sent.listRecord, again.listRecord);
	}

	/// <summary>
	/// Marked Serializable so BinaryFormatter writes it, which leaves only the binder able to
	/// refuse it.
	/// </summary>
	[Serializable]
	public class Foreign { public string text = "x"; }

	[Fact]
	public void SavedGameBinderRefusesForeignTypes()
	{
		Harness.Start("Title");
		// Both objects serialize fine, so each SerializationException must come from
		// ByteArrayToClass refusing the type.
		foreach (object o in new object[] { new Foreign(), new Dictionary<string, int> { { "a", 1 } } })
		{
			MemoryStream ms = new MemoryStream();
#pragma warning disable SYSLIB0011
			new BinaryFormatter().Serialize(ms, o);
#pragma warning restore SYSLIB0011
			Assert.Throws<SerializationException>(() => Dm.ByteArrayToClass(ms.ToArray()));
		}
	}
}
