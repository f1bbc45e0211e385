using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections.Generic;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;

// 구글 플레이 게임즈: 로그인, 리더보드, 클라우드 저장 (저장 호출은 MySavedGame이 한다)
public class MyGoogle : MonoBehaviour
{
	public static MyGoogle Instance = null;

	const string SAVED_GAME_NAME = "savedgame";
	const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
	// 클라우드에 저장이 없을 때도 이어가는 호출(저장하기: HistoryManager)
	const string METHOD_FOR_SAVE = "ShowSavedPopupForSave";

	public class RankInfo
	{
		public Texture2D image;
		public int rank;
		public string name;
		public long score;
	}

	public List<RankInfo> rankTop = new List<RankInfo>();
	public RankInfo rankUser = new RankInfo();

	// 클라우드 저장의 놀이 시간과 저장 시각
	public int totalPlayTimeMinutes = 0;
	public string strPlayTime = "0시간 0분";
	private DateTime lastSavedTime;

	private GameObject callbackTarget;
	private string callbackMethod;

	void Awake()
	{
		if (null == Instance)
		{
			DontDestroyOnLoad(gameObject);
			Instance = this;
			PlayGamesPlatform.Activate();
		}
		else if (Instance != this)
		{
			Destroy(gameObject);
		}
	}

	// 프로그램 시작: 저장된 데이터를 읽고, 로그인해 있던 사용자는 다시 로그인한다.
	void Start()
	{
		DataManager.Instance.Load();

		if (DataManager.mbLogined)
			StartLogin();
	}

	// 로그인은 다음 실행에도 이어진다 (타이틀의 BtnGoogle은 Social로 바로 로그인한다).
	void Update()
	{
		if (!DataManager.mbLogined && CompleteAuth())
		{
			DataManager.mbLogined = true;
			DataManager.Instance.Save();
		}
	}

	public bool CompleteAuth()
	{
		return Social.localUser.authenticated;
	}

	public string GetUserID()
	{
		return Social.localUser.id;
	}

	public void StartLogin()
	{
		StartLoginCallback(null, null);
	}

	// 로그인에 성공하면 target의 method를 부른다.
	public void StartLoginCallback(GameObject target, string method)
	{
		Social.localUser.Authenticate((bool success) => {
			if (success && target != null)
				target.SendMessage(method);
		});
	}

	public void LogOut()
	{
		PlayGamesPlatform.Instance.SignOut();
		DataManager.mbLogined = false;
		DataManager.Instance.Save();
	}

	public void SetLeaderboard(string id, long score)
	{
		Social.ReportScore(score, id, (bool success) => {});
	}

	public void OpenLeaderBoard()
	{
		if (CompleteAuth())
			PlayGamesPlatform.Instance.ShowLeaderboardUI(LEADERBOARD_ID);
		else
			StartLoginCallback(gameObject, "OpenLeaderBoard");
	}

	// 리더보드에 올라간 사용자의 점수를 target의 method(long)로 보낸다. 없으면 0.
	public void LoadUserScore(GameObject target, string method, string id)
	{
		if (!CompleteAuth())
		{
			StartCoroutine(SendScore(target, method, 0L));
			return;
		}

		Social.LoadScores(id, (IScore[] scores) => {
			rankTop.Clear();
			rankUser = new RankInfo();
			foreach (IScore score in scores)
			{
				bool _isUser = score.userID == GetUserID();
				RankInfo _info = new RankInfo();
				_info.rank = score.rank;
				_info.name = _isUser ? Social.localUser.userName : score.userID;
				_info.score = score.value;
				rankTop.Add(_info);
				if (_isUser)
					rankUser = _info;
			}
			StartCoroutine(SendScore(target, method, rankUser.score));
		});
	}

	// 서버의 응답처럼 다음 프레임에 점수를 보낸다.
	IEnumerator SendScore(GameObject target, string method, long score)
	{
		yield return null;
		target.SendMessage(method, score);
	}

	// 클라우드 저장을 읽어 DataManager에 넘기고 target의 method를 부른다.
	public void OpenSavedGame(GameObject target, string method)
	{
		if (!CompleteAuth())
		{
			UNative.Instance.ShowToastShort("구글에 로그인한 뒤에 이용해 주세요.");
			return;
		}

		callbackTarget = target;
		callbackMethod = method;
		MySavedGame.Instance.OpenForLoad(SAVED_GAME_NAME);
	}

	// MySavedGame: 저장이 열렸을 때
	public void SetSavedGameInfo(ISavedGameMetadata game)
	{
		lastSavedTime = game.LastModifiedTimestamp;
		totalPlayTimeMinutes = (int)game.TotalTimePlayed.TotalMinutes;
		strPlayTime = string.Format("{0}시간 {1}분", totalPlayTimeMinutes / 60, totalPlayTimeMinutes % 60);
	}

	// MySavedGame: 저장을 읽었을 때. 빈 저장은 저장하려는 쪽만 이어간다.
	public void OnSavedGameRead(byte[] data)
	{
		if (data.Length > 0)
			DataManager.Instance.SetDataFromSavedGames(data);
		else if (callbackMethod != METHOD_FOR_SAVE)
			return;

		if (callbackTarget != null)
			callbackTarget.SendMessage(callbackMethod);
	}

	public string GetLastSavedDateTimeString()
	{
		return string.Format("{0}년 {1}월 {2}일 {3:D2}:{4:D2} 저장", lastSavedTime.Year, lastSavedTime.Month, lastSavedTime.Day, lastSavedTime.Hour, lastSavedTime.Minute);
	}

	// 지금의 데이터를 클라우드에 저장한다.
	public void ConfirmSave()
	{
		DataManager.Instance.UpdateTotalPlayTimeMinutes();
		MySavedGame.Instance.OpenForSave(SAVED_GAME_NAME);
	}
}
