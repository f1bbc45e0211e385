// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the interfaces the game's
// sign-in and leaderboard code goes through. Social forwards to Social.Active, which PlayGamesPlatform.Activate sets.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IScore
	{
		long value { get; }
		string userID { get; }
		int rank { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	// iOS platform; never active on this Android build.
	public class GameCenterPlatform { }
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { Active.LoadScores(leaderboardID, callback); }
	}
}
