// Stand-in for the Google Play Games plugin's PlayGamesPlatform: one local player whose sign-in always succeeds.
// Leaderboards live in files under Application.persistentDataPath/gpgs, as the server keeps them between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		/// <summary>
		/// Every run and every device share this one fixed player id, whereas the real service
		/// gives each account its own.
		/// </summary>
		public const string LocalId = "g10000000000000000001";
		public const string LocalName = "플레이어";

		static PlayGamesPlatform sInstance;
		readonly PlayGamesLocalUser user;
		readonly ISavedGameClient savedGame;
		bool signedIn;

		PlayGamesPlatform()
		{
			user = new PlayGamesLocalUser(this);
			savedGame = new SavedGameClient(this);
		}

		public static PlayGamesPlatform Instance { get { if (sInstance == null) sInstance = new PlayGamesPlatform(); return sInstance; } }

		// A fresh client (signed out, as at each app start) becomes Social.Active.
		public static PlayGamesPlatform Activate()
		{
			sInstance = new PlayGamesPlatform();
			Social.Active = sInstance;
			return sInstance;
		}

		public ILocalUser localUser { get { return user; } }
		public ISavedGameClient SavedGame { get { return savedGame; } }
		public bool IsAuthenticated() { return signedIn; }
		public void SignOut() { signedIn = false; }

		public void Authenticate(Action<bool> callback)
		{
			// Sign-in succeeds at once, with no sign-in screen, and the callback always gets true;
			// the real plugin can fail and pass false.
			signedIn = true;
			if (callback != null) callback(true);
		}

		static string BoardFile(string id)
		{
			string dir = Path.Combine(Application.persistentDataPath, "gpgs");
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, "leaderboard_" + id + ".txt");
		}

		// Every score on the board (userId, value, date ticks a line), best first, ranked from 1.
		static List<PlayGamesScore> ReadBoard(string id)
		{
			List<PlayGamesScore> list = new List<PlayGamesScore>();
			if (File.Exists(BoardFile(id)))
				foreach (string line in File.ReadAllLines(BoardFile(id)))
				{
					string[] f = line.Split('\t');
					list.Add(new PlayGamesScore(f[0], long.Parse(f[1]), new DateTime(long.Parse(f[2]))));
				}
			list = list.OrderByDescending(s => s.value).ToList();
			for (int i = 0; i < list.Count; i++) list[i].rank = i + 1;
			return list;
		}

		// The server keeps each player's best score.
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = signedIn && !string.IsNullOrEmpty(board);
			if (ok)
			{
				List<PlayGamesScore> list = ReadBoard(board);
				PlayGamesScore mine = list.Find(s => s.userID == LocalId);
				if (mine == null) list.Add(new PlayGamesScore(LocalId, score, DateTime.Now));
				else if (score > mine.value) { mine.value = score; mine.date = DateTime.Now; }
				File.WriteAllLines(BoardFile(board), list.Select(s => s.userID + "\t" + s.value + "\t" + s.date.Ticks));
			}
			if (callback != null) callback(ok);
		}

		public void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			callback(signedIn ? ReadBoard(leaderboardID).ToArray() : new IScore[0]);
		}

		// No UI here: the board is printed as the device would show it.
		public void ShowLeaderboardUI(string leaderboardId)
		{
			if (!signedIn) return;
			Engine.Print("[android] ShowLeaderboardUI(" + leaderboardId + ")");
			foreach (PlayGamesScore s in ReadBoard(leaderboardId))
				Engine.Print(string.Format("[android]   {0}. {1} {2}", s.rank, s.userID == LocalId ? LocalName : s.userID, s.value));
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		readonly PlayGamesPlatform platform;
		internal PlayGamesLocalUser(PlayGamesPlatform p) { platform = p; }
		public void Authenticate(Action<bool> callback) { platform.Authenticate(callback); }
		public bool authenticated { get { return platform.IsAuthenticated(); } }
		public string id { get { return authenticated ? PlayGamesPlatform.LocalId : string.Empty; } }
		public string userName { get { return authenticated ? PlayGamesPlatform.LocalName : string.Empty; } }
	}

	public class PlayGamesScore : IScore
	{
		public PlayGamesScore(string user, long v, DateTime d) { userID = user; value = v; date = d; }
		public long value { get; set; }
		public DateTime date { get; set; }
		public string userID { get; private set; }
		public int rank { get; set; }
	}
}
