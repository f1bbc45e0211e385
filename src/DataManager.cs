/*
 * Keeps the game's whole persistent state in one lazily created singleton whose fields are mostly
 * static: settings, player and AI money, item counts, per-level progress, revival timers and play
 * records. Load must run first, because it allocates the per-level arrays, reads every value from
 * PlayerPrefs, converts older save layouts and ends with Save. Most methods that change state then
 * call Save, which rewrites every key and flushes. A stage starts with InitLevel, InitLevelReborn
 * or InitLevelSpecial, which derive stage and AI money from the level's group in D.LEVEL_GROUP;
 * results flow through AddUserMoney, ReduceUserMoney and ProcessEnemyBankrupt. Cloud saves travel
 * as a PlayerData built by GetDataForSave and are read back through a type-restricting binder,
 * then copied into the fields by ReplaceDataBySavedGames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class DataManager
{
	/// <summary>
	/// Created on the first read of Instance; the private constructor leaves no other way to make
	/// one.
	/// </summary>
	private static DataManager instance;
	/// <summary>
	/// False means the saved level progress is still in the older normal/special key layout, so
	/// Load runs DataMigrate; once converted it stays true and is persisted by Save.
	/// </summary>
	private bool mbMigrate;

	// cloud related
	public PlayerData pData;

	/// <summary>
	/// Grows only through UpdateTotalPlayTimeMinutes, which measures from beginTime; Load sets
	/// beginTime.
	/// </summary>
	public int totalPlayTimeMinutes = 0;
	private DateTime beginTime;

	DataManager()
	{

	}

	/// <summary>
	/// Set from PlayerPrefs in Load, where a missing key falls back to the current time string, or
	/// reset by InitUserData.
	/// </summary>
	public static string msStartDate { get; set; }
	public static DataManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new DataManager();
			}
			return DataManager.instance;
		}
	}

	private static string userName = "NONAME";

	/// <summary>
	/// Cap on wealth and win money, just below long.MaxValue (about 9.22e18). AddUserMoney compares
	/// against it before adding, so a sum never wraps negative.
	/// </summary>
	private static long MAX_WEALTH = 9000000000000000000L;

	private static bool mbCreated = false;
	public static bool mbSound = true;
	public static bool mbBGM = true;
	public static bool mbFullScreen = true;
	public static bool mbHandSize = true;
	/// <summary>
	/// Index into the D speed tables; SpeedUp only moves it between 0 and 1.
	/// </summary>
	public static int miSpeed = 1;
	public static int miBackground = 0;
	public static bool mbReviewed = false;
	public static bool mbViewIntro = false;
	public static bool mbLogined = false;
	/// <summary>
	/// A stored value below 110 makes Load discard the old revival entries and rebuild them; Load
	/// then sets it to 121.
	/// </summary>
	public static int miVersion = 100;

	public static long mlStageMoney = 0;
	public static int miUserLevel = 0;
	/// <summary>
	/// The 10000 start matches the defaults in Load and InitUserData.
	/// </summary>
	public static long mlUserWealth = 10000;
	public static long mlUserBestWealth = 0;
	public static long mlUserBestMoney = 0;
	public static long mlUserBestScore = 0;
	public static long mlUserStartMoney = 0;

	public static int miAILevel = 1;
	public static long mlAIMoney = 0;
	public static long mlAIStartMoney = 0;

	public static bool mbViewKingPop = false;

	public static int miRestartCount = 0;

	/// <summary>
	/// These use the default miSpeed of 1; SetSpeed refreshes them whenever miSpeed changes,
	/// including after Load reads it.
	/// </summary>
	public static float mfCardSpeed = D.CARD_SPEED[miSpeed];
	public static float mfFlipSpeed = D.FLIP_SPEED[miSpeed];
	public static float mfSpeed = D.LEAN_SPEED[miSpeed];
	public static float mfTime = D.LEAN_TIME[miSpeed];

	/// <summary>
	/// After loading it holds S_Revival2 entries (level plus a DateTime.ToBinary string); S_Revival
	/// entries appear only between LoadRevivalOld and RemoveAllRevivalOld.
	/// </summary>
	public static ArrayList alRevival = null;

	public static bool mbPermission = true;

	public static int miItemGwang = 0;
	public static int miItemHongdan = 0;
	public static int miItemChungdan = 0;
	public static int miItemChodan = 0;
	public static int miItemGodori = 0;
	public static int miItemPi = 0;
	public static int miItemMilgi = 0;
	/// <summary>
	/// Finished runs, oldest first; AddRecordAndReset keeps at most D.MAX_RECORD entries.
	/// </summary>
	public static List<S_Record> mlRecord = null;

	/// <summary>
	/// Counters for the run in progress; SaveCurrentRecord persists them and AddRecordAndReset
	/// moves them into mlRecord.
	/// </summary>
	public static string msRecordStart = "0";
	public static int miWinCount = 0;
	public static int miDrawCount = 0;
	public static int miLoseCount = 0;
	public static long mlWinMoney = 0;
	public static int miRecordCount = 0;

	/// <summary>
	/// Set by the progress methods to tell the caller which popup to show next: king, review or
	/// upgrade.
	/// </summary>
	public static enumMainPopType mainPopType = enumMainPopType.none;

	public static int curPlayLevel = 0;
	/// <summary>
	/// Reset by InitLevelSpecial; ProcessSpecialWinLose decides a special level once the two add up
	/// to three or more.
	/// </summary>
	public static int countSpecialWin = 0;
	public static int countSpecialLose = 0;

	public static enumType curPlayType = enumType.normal;

	/// <summary>
	/// Cycles 0 to 1 and back: from 1 the increment gives 2, which wraps to 0.
	/// </summary>
	public void SpeedUp()
	{
		miSpeed++;
		if (miSpeed > 1)
			miSpeed = 0;
		SetSpeed();
	}

	public void SetSpeed()
	{
		mfCardSpeed = D.CARD_SPEED[miSpeed];
		mfFlipSpeed = D.FLIP_SPEED[miSpeed];
		mfSpeed = D.LEAN_SPEED[miSpeed];
		mfTime = D.LEAN_TIME[miSpeed];
	}

	/// <summary>
	/// Cycles through five backgrounds, 0 to 4, then back to 0.
	/// </summary>
	public void ChangeBackground()
	{
		miBackground++;
		if (miBackground > 4)
			miBackground = 0;
	}

	public void Load()
	{
		// isLoaded is static, so every call after the first finishes here without rereading
		// anything.
		if (isLoaded == true)
			return;

		// Booleans are stored as 0/1 ints because PlayerPrefs has no bool type.
		mbCreated = PlayerPrefs.GetInt("mbCreated", 0) == 1 ? true : false;
		mbMigrate = PlayerPrefs.GetInt("mbMigrate", 0) == 1 ? true : false;
		mbSound = PlayerPrefs.GetInt("mbSound", 1) == 1 ? true : false;
		mbBGM = PlayerPrefs.GetInt("mbBGM", 1) == 1 ? true : false;
		mbFullScreen = PlayerPrefs.GetInt("mbFullScreen", 1) == 1 ? true : false;
		mbHandSize = PlayerPrefs.GetInt("mbHandSize", 1) == 1 ? true : false;
		miSpeed = PlayerPrefs.GetInt("miSpeed", 1);
		miBackground = PlayerPrefs.GetInt("miBackground", 0);
		mbReviewed = PlayerPrefs.GetInt("mbReviewed", 0) == 1 ? true : false;
		mbViewIntro = PlayerPrefs.GetInt("mbViewIntro", 0) == 1 ? true : false;
		mbLogined = PlayerPrefs.GetInt("mbLogined", 0) == 1 ? true : false;
		mbPermission = PlayerPrefs.GetInt("mbPermission", 1) == 1 ? true : false;
		miVersion = PlayerPrefs.GetInt("miVersion", 100);
		// Must follow the miSpeed read so the four speed values match the stored setting.
		SetSpeed();
		// Long values are kept as strings because PlayerPrefs only stores int, float and string;
		// long.Parse throws if a stored value is not numeric.
		mlStageMoney = long.Parse(PlayerPrefs.GetString("mlStageMoney", "0"));
		miUserLevel = PlayerPrefs.GetInt("miUserLevel", 0);
		mlUserWealth = long.Parse(PlayerPrefs.GetString("mlUserWealth", "10000"));
		mlUserBestWealth = long.Parse(PlayerPrefs.GetString("mlUserBestWealth", "0"));
		mlUserBestMoney = long.Parse(PlayerPrefs.GetString("mlUserBestMoney", "0"));
		mlUserBestScore = long.Parse(PlayerPrefs.GetString("mlUserBestScore", "0"));
		mlUserStartMoney = long.Parse(PlayerPrefs.GetString("mlUserStartMoney", "10000"));
		miAILevel = PlayerPrefs.GetInt("miAILevel", 1);
		mlAIMoney = long.Parse(PlayerPrefs.GetString("mlAIMoney", "0"));
		mlAIStartMoney = long.Parse(PlayerPrefs.GetString("mlAIStartMoney", "0"));
		mbViewKingPop = PlayerPrefs.GetInt("mbViewKingPop", 0) == 1 ? true : false;

		miRestartCount = PlayerPrefs.GetInt("miRestartCount", 0);

		miItemGwang = PlayerPrefs.GetInt("miItemGwang", 3);
		miItemHongdan = PlayerPrefs.GetInt("miItemHongdan", 3);
		miItemChungdan = PlayerPrefs.GetInt("miItemChungdan", 3);
		miItemChodan = PlayerPrefs.GetInt("miItemChodan", 3);
		miItemGodori = PlayerPrefs.GetInt("miItemGodori", 3);
		miItemPi = PlayerPrefs.GetInt("miItemPi", 3);
		miItemMilgi = PlayerPrefs.GetInt("miItemMilgi", 3);
		totalPlayTimeMinutes = PlayerPrefs.GetInt("totalPlayTimeMinutes", 0);
		msStartDate = PlayerPrefs.GetString("msStartDate", U.GetCurrentTimeString());

		miRecordCount = PlayerPrefs.GetInt("miRecordCount", 0);

		// Both arrays are created here, sized D.COUNT_LEVEL; every method that indexes arrayState
		// or arrayChar depends on Load having run.
		arrayState = new enumState[D.COUNT_LEVEL];
		arrayChar = new enumSpecial[D.COUNT_LEVEL];
		// Three paths: a converted save reloads the arrays and repairs the open frontier; an
		// unconverted save runs DataMigrate; a first run marks both flags, fills the arrays from
		// default keys, resets user data and opens level 0.
		if (mbCreated == true)
		{
			if (mbMigrate == true)
			{
				LoadLevelData();
				OpenLastLevel();
			}
			else
			{
				DataMigrate();
			}
		}
		else
		{
			mbCreated = true;
			mbMigrate = true;
			LoadLevelData();

			InitUserData();

			arrayState[0] = enumState.open;
		}

		if (alRevival == null)
			alRevival = new ArrayList();

		// Old revival entries have their alarms cancelled and are dropped, then MigrateRevival
		// regenerates entries for expired normal levels; newer saves instead reload entries and
		// let CheckRevival turn elapsed ones into reborn levels.
		if (miVersion < 110)
		{
			LoadRevivalOld();
			RemoveAllRevivalOld();

			miVersion = 121;

			MigrateRevival();
		}
		else
		{
			LoadRevival();
			CheckRevival();	
		}

		// Set before the Save below, so the play-time counter starts measuring from this load.
		this.beginTime = System.DateTime.UtcNow;

		LoadRecord();
		LoadCurrentRecord();

		isLoaded = true;

		// Writes back at once so defaults, migrated data and the new miVersion are stored.
		Save();
	}

	/// <summary>
	/// Finds the first closed level. If the one before it is open or in play, only miUserLevel
	/// moves to two below the closed one (never below 0). Otherwise the closed level is opened and
	/// miUserLevel becomes one below it. Example: states expire, expire, close gives i = 2, level 2
	/// opened, miUserLevel = 1. If no level is closed, nothing changes.
	/// </summary>
	private void OpenLastLevel()
	{
		for (int i = 0; i < D.COUNT_LEVEL; i++)
		{
			// open next until last;
			if (arrayState[i] == enumState.close)
			{
				if (arrayState[i - 1] == enumState.open || arrayState[i - 1] == enumState.play)
				{
					miUserLevel = i - 2;
					if (miUserLevel < 0)
						miUserLevel = 0;
					break;
				}

				arrayState[i] = enumState.open;

				miUserLevel = i - 1;
				if (miUserLevel < 0)
					miUserLevel = 0;
				break;
			}
		}
	}

	/// <summary>
	/// Each level has its own pair of keys, "arrayState" and "arrayChar" followed by the index.
	/// </summary>
	public void SaveLevelData()
	{
		for (int i = 0; i < D.COUNT_LEVEL; i++)
		{
			PlayerPrefs.SetInt("arrayState" + i, (int)arrayState[i]);
			PlayerPrefs.SetInt("arrayChar" + i, (int)arrayChar[i]);
		}
	}

	public void LoadLevelData()
	{
		for (int i = 0; i < D.COUNT_LEVEL; i++)
		{
			// A missing key reads as 0 and is cast to enumState, so a fresh install gets the
			// enum's 0 value for every level.
			arrayState[i] = (enumState)PlayerPrefs.GetInt("arrayState" + i, 0);
			arrayChar[i] = (enumSpecial)PlayerPrefs.GetInt("arrayChar" + i, (int)enumSpecial.none);
		}
	}

	/// <summary>
	/// Used for a new game: level 0, starting wealth 10000, start date now.
	/// </summary>
	public void InitUserData()
	{
		curPlayLevel = 0;
		miUserLevel = 0;
		mlUserStartMoney = mlUserWealth = 10000;
		msStartDate = U.GetCurrentTimeString();
	}

	/// <summary>
	/// Reads miRecordCount entries, so Load reads that count before calling this; entries are
	/// appended to whatever the list already holds.
	/// </summary>
	public void LoadRecord()
	{
		if (mlRecord == null)
			mlRecord = new List<S_Record>();

		for (int i = 0; i < miRecordCount; i++)
		{
			S_Record record = new S_Record();
			record.start = PlayerPrefs.GetString("start" + i, "0");
			record.end = PlayerPrefs.GetString("end" + i, "0");
			record.win = PlayerPrefs.GetInt("win" + i, 0);
			record.draw = PlayerPrefs.GetInt("draw" + i, 0);
			record.lose = PlayerPrefs.GetInt("lose" + i, 0);
			record.winMoney = long.Parse(PlayerPrefs.GetString("winMoney" + i, "0"));
			record.line = PlayerPrefs.GetInt("line" + i, 0);
			mlRecord.Add(record);
		}
	}

	/// <summary>
	/// Writes entries at indices 0 to Count - 1; LoadRecord later reads back only miRecordCount of
	/// them.
	/// </summary>
	public void SaveRecord()
	{
		int i = 0;
		foreach (S_Record record in mlRecord)
		{
			PlayerPrefs.SetString("start" + i, record.start);
			PlayerPrefs.SetString("end" + i, record.end);
			PlayerPrefs.SetInt("win" + i, record.win);
			PlayerPrefs.SetInt("draw" + i, record.draw);
			PlayerPrefs.SetInt("lose" + i, record.lose);
			PlayerPrefs.SetString("winMoney" + i, record.winMoney.ToString());
			PlayerPrefs.SetInt("line" + i, record.line);
			i++;
		}
	}

	public S_Record GetRecordAtIndex(int i)
	{
		return mlRecord[i];
	}

	public void LoadCurrentRecord()
	{
		msRecordStart = PlayerPrefs.GetString("msRecordStart", U.GetCurrentTimeString());
		miWinCount = PlayerPrefs.GetInt("miWinCount", 0);
		miDrawCount = PlayerPrefs.GetInt("miDrawCount", 0);
		miLoseCount = PlayerPrefs.GetInt("miLoseCount", 0);
		mlWinMoney = long.Parse(PlayerPrefs.GetString("mlWinMoney", "0"));
	}

	public void SaveCurrentRecord()
	{
		PlayerPrefs.SetString("msRecordStart", msRecordStart);
		PlayerPrefs.SetInt("miWinCount", miWinCount);
		PlayerPrefs.SetInt("miDrawCount", miDrawCount);
		PlayerPrefs.SetInt("miLoseCount", miLoseCount);
		PlayerPrefs.SetString("mlWinMoney", mlWinMoney.ToString());
	}

	/// <summary>
	/// Archives the current run's counters as a record, then starts a new run from now with zeroed
	/// counters.
	/// </summary>
	public void AddRecordAndReset()
	{
		S_Record record = new S_Record();
		record.start = msRecordStart;
		record.end = U.GetCurrentTimeString();
		record.win = miWinCount;
		record.draw = miDrawCount;
		record.lose = miLoseCount;
		record.winMoney = mlWinMoney;
		// The record's line value is the restart count at the time it was archived.
		record.line = miRestartCount;
		
		// The count stops at D.MAX_RECORD; when the list is already full, the oldest entry at
		// index 0 goes first, so Count stays at D.MAX_RECORD.
		miRecordCount++;
		if (miRecordCount >= D.MAX_RECORD)
			miRecordCount = D.MAX_RECORD;

		if (mlRecord.Count >= D.MAX_RECORD)
			mlRecord.RemoveAt(0);
		
		mlRecord.Add(record);

		msRecordStart = U.GetCurrentTimeString();
		miWinCount = 0;
		miDrawCount = 0;
		miLoseCount = 0;
		mlWinMoney = 0;
	}

	/// <summary>
	/// Acts only when no level is open or in play. It then opens a random index from 0 up to but
	/// not including miUserLevel; with miUserLevel 0, Unity's integer Range returns 0, so level 0
	/// opens.
	/// </summary>
	public void OpenRandomOneLevel()
	{
		for (int i = 0; i < D.COUNT_LEVEL; i++)
		{
			if (arrayState[i] == enumState.open || arrayState[i] == enumState.play)
				return;
		}
		
		int _levelIdx = UnityEngine.Random.Range(0, miUserLevel);
		arrayState[_levelIdx] = enumState.open;
	}

	/// <summary>
	/// True if any level other than the one given is currently in play.
	/// </summary>
	public bool CheckExistPlayStage(int _exclusive)
	{
		for (int i = 0; i < D.COUNT_LEVEL; i++)
		{
			if (_exclusive == i)
				continue;

			if (arrayState[i] == enumState.play)
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// Hold the older save layout (99 normal and 9 special slots) only while DataMigrate converts
	/// it.
	/// </summary>
	public static enumState[] normal;
	public static enumState[] special;
	public static enumSpecial[] playedChars;
	public static enumSpecial curSpecialPlayer;

	public static enumState[] arrayState;
	public static enumSpecial[] arrayChar;

	/// <summary>
	/// Multiplier tables for each level group; SetAIMoney, SetAIMoneyReborn and GetRevivalMoney
	/// pick one entry at random, and groups past 5 use the seventh table.
	/// </summary>
	private int[] miaWealthMultiple1 = { 100, 150, 200, 250, 300 };
	private int[] miaWealthMultiple2 = { 300, 400, 500, 600, 700, 800, 900, 1000 };
	private int[] miaWealthMultiple3 = { 500, 600, 700, 800, 900, 1000, 1500, 2000 };
	private int[] miaWealthMultiple4 = { 1000, 1500, 2000, 2500, 3000 };
	private int[] miaWealthMultiple5 = { 1000, 1500, 2000, 2500, 3000, 3500, 4000, 4500, 5000 };
	private int[] miaWealthMultiple6 = { 5000, 7000, 9000 };
	private int[] miaWealthMultiple7 = { 3500, 5000, 7500, 4000, 6000, 10000, 15000, 30000 };

	/// <summary>
	/// Rewrites every persisted key and then flushes with PlayerPrefs.Save.
	/// </summary>
	public void Save()
	{
		PlayerPrefs.SetInt("mbCreated", (DataManager.mbCreated == true) ? 1 : 0);
		PlayerPrefs.SetInt("mbMigrate", (mbMigrate == true) ? 1 : 0);
		PlayerPrefs.SetInt("mbSound", (mbSound == true) ? 1 : 0);
		PlayerPrefs.SetInt("mbBGM", (mbBGM == true) ? 1 : 0);
		PlayerPrefs.SetInt("mbFullScreen", (mbFullScreen == true) ? 1 : 0);
		PlayerPrefs.SetInt("mbHandSize", (mbHandSize == true) ? 1 : 0);
		PlayerPrefs.SetInt("miSpeed", miSpeed);
		PlayerPrefs.SetInt("miBackground", miBackground);
		PlayerPrefs.SetInt("mbReviewed", (mbReviewed == true) ? 1 : 0);
		PlayerPrefs.SetInt("mbViewIntro", (mbViewIntro == true) ? 1 : 0);
		PlayerPrefs.SetInt("mbLogined", (mbLogined == true) ? 1 : 0);
		PlayerPrefs.SetInt("mbPermission", (mbPermission == true) ? 1 : 0);
		PlayerPrefs.SetInt("miVersion", miVersion);
		PlayerPrefs.SetString("mlStageMoney", mlStageMoney.ToString());
		PlayerPrefs.SetInt("miUserLevel", miUserLevel);
		PlayerPrefs.SetString("mlUserWealth", mlUserWealth.ToString());
		PlayerPrefs.SetString("mlUserBestWealth", mlUserBestWealth.ToString());
		PlayerPrefs.SetString("mlUserBestMoney", mlUserBestMoney.ToString());
		PlayerPrefs.SetString("mlUserBestScore", mlUserBestScore.ToString());
		PlayerPrefs.SetString("mlUserStartMoney", mlUserStartMoney.ToString());
		PlayerPrefs.SetInt("miAILevel", miAILevel);
		PlayerPrefs.SetString("mlAIMoney", mlAIMoney.ToString());
		PlayerPrefs.SetString("mlAIStartMoney", mlAIStartMoney.ToString());
		PlayerPrefs.SetInt("mbViewKingPop", (mbViewKingPop == true) ? 1 : 0);
		PlayerPrefs.SetInt("miRestartCount", miRestartCount);

		PlayerPrefs.SetInt("miItemGwang", miItemGwang);
		PlayerPrefs.SetInt("miItemHongdan", miItemHongdan);
		PlayerPrefs.SetInt("miItemChungdan", miItemChungdan);
		PlayerPrefs.SetInt("miItemChodan", miItemChodan);
		PlayerPrefs.SetInt("miItemGodori", miItemGodori);
		PlayerPrefs.SetInt("miItemPi", miItemPi);
		PlayerPrefs.SetInt("miItemMilgi", miItemMilgi);

		SaveRevival();
		SaveLevelData();
		// Runs before totalPlayTimeMinutes is written below, so the stored value includes the
		// minutes played since the last save.
		UpdateTotalPlayTimeMinutes();

		SaveRecord();
		SaveCurrentRecord();
		PlayerPrefs.SetInt("totalPlayTimeMinutes", totalPlayTimeMinutes);
		PlayerPrefs.SetString("msStartDate", msStartDate);
		PlayerPrefs.SetInt("miRecordCount", miRecordCount);

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Stage money must be set before AI money, which is stage money times a random multiplier. The
	/// two start values are snapshots that ResetUser uses to restore AI money.
	/// </summary>
	public void InitLevel(int _idx)
	{
		curPlayLevel = _idx;
		SetStageMoney();
		SetAIMoney();
		mlAIStartMoney = mlAIMoney;
		mlUserStartMoney = mlUserWealth;
	}

	/// <summary>
	/// Same as InitLevel, but the reborn tables cap stage money at 10,000,000 and use the sixth
	/// multiplier table for every group from 5 up.
	/// </summary>
	public void InitLevelReborn(int _idx)
	{
		curPlayLevel = _idx;
		SetStageMoneyReborn();
		SetAIMoneyReborn();
		mlAIStartMoney = mlAIMoney;
		mlUserStartMoney = mlUserWealth;
	}

	/// <summary>
	/// Draws a random special character, marks the level as in play and resets the special win/loss
	/// counts. Only stage money is recomputed; AI money is whatever the character switch leaves.
	/// </summary>
	public void InitLevelSpecial(int _idx)
	{
		// Range(0, 100) gives 0 to 99; modulo 3 yields 0 for 34 of those values and 1 or 2 for 33
		// each.
		int _charType = UnityEngine.Random.Range(0, 100) % 3;
		curPlayLevel = _idx;
		arrayChar[_idx] = (enumSpecial)_charType;
		arrayState[curPlayLevel] = enumState.play;

		countSpecialWin = 0;
		countSpecialLose = 0;

		switch (arrayChar[_idx])
		{
			// The spirit keeps the AI money from before.
			case enumSpecial.spirit:
				break;
			case enumSpecial.barbarian:
				mlAIMoney = 0;
				break;
			case enumSpecial.stupid:
				mlAIMoney = 99999999999;
				miAILevel = 1;
				break;
		}
		SetStageMoney();

		Save();
	}

	/// <summary>
	/// Groups 0 to 5 give 100 times 10 to the group's power; any other group gives 100,000,000.
	/// Example: group 3 gives 100,000.
	/// </summary>
	public void SetStageMoney()
	{
		switch (D.LEVEL_GROUP[curPlayLevel])
		{
			case 0:
				mlStageMoney = 100;
				break;
			case 1:
				mlStageMoney = 1000;
				break;
			case 2:
				mlStageMoney = 10 * 1000;
				break;
			case 3:
				mlStageMoney = 100 * 1000;
				break;
			case 4:
				mlStageMoney = 1000 * 1000;
				break;
			case 5:
				mlStageMoney = 10 * 1000 * 1000;
				break;
			default:
				mlStageMoney = 100 * 1000 * 1000;
				break;
		}
	}

	public void SetStageMoneyReborn()
	{
		switch (D.LEVEL_GROUP[curPlayLevel])
		{
			case 0:
				mlStageMoney = 100;
				break;
			case 1:
				mlStageMoney = 1000;
				break;
			case 2:
				mlStageMoney = 10 * 1000;
				break;
			case 3:
				mlStageMoney = 100 * 1000;
				break;
			case 4:
				mlStageMoney = 1000 * 1000;
				break;
			default:
				mlStageMoney = 10 * 1000 * 1000;
				break;
		}
	}

	/// <summary>
	/// Level 0 always faces 10000. Otherwise AI money is stage money times a random table entry;
	/// example: group 2 gives 10,000 times 500 to 2000, so 5,000,000 to 20,000,000.
	/// </summary>
	public void SetAIMoney()
	{
		if (curPlayLevel == 0)
		{
			mlAIMoney = 1 * 10000; // manwon

			return;
		}

		int _group = D.LEVEL_GROUP[curPlayLevel];

		int _randomMultiple = 0;
		switch (_group)
		{
			case 0:
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple1.Length);
				mlAIMoney = mlStageMoney * miaWealthMultiple1[_randomMultiple];
				break;
			case 1:
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple2.Length);
				mlAIMoney = mlStageMoney * miaWealthMultiple2[_randomMultiple];
				break;
			case 2:
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple3.Length);
				mlAIMoney = mlStageMoney * miaWealthMultiple3[_randomMultiple];
				break;
			case 3:
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple4.Length);
				mlAIMoney = mlStageMoney * miaWealthMultiple4[_randomMultiple];
				break;
			case 4:
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple5.Length);
				mlAIMoney = mlStageMoney * miaWealthMultiple5[_randomMultiple];
				break;
			case 5:
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple6.Length);
				mlAIMoney = mlStageMoney * miaWealthMultiple6[_randomMultiple];
				break;
			default:
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple7.Length);
				mlAIMoney = mlStageMoney * miaWealthMultiple7[_randomMultiple];
				break;
		}
	}

	public void SetAIMoneyReborn()
	{
		if (curPlayLevel == 0)
		{
			mlAIMoney = 1 * 10000; // manwon

			return;
		}

		int _group = D.LEVEL_GROUP[curPlayLevel];

		int _randomMultiple = 0;
		switch (_group)
		{
			case 0:
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple1.Length);
				mlAIMoney = mlStageMoney * miaWealthMultiple1[_randomMultiple];
				break;
			case 1:
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple2.Length);
				mlAIMoney = mlStageMoney * miaWealthMultiple2[_randomMultiple];
				break;
			case 2:
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple3.Length);
				mlAIMoney = mlStageMoney * miaWealthMultiple3[_randomMultiple];
				break;
			case 3:
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple4.Length);
				mlAIMoney = mlStageMoney * miaWealthMultiple4[_randomMultiple];
				break;
			case 4:
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple5.Length);
				mlAIMoney = mlStageMoney * miaWealthMultiple5[_randomMultiple];
				break;
			default:
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple6.Length);
				mlAIMoney = mlStageMoney * miaWealthMultiple6[_randomMultiple];
				break;
		}
	}

	/// <summary>
	/// Recomputes the group's base stage money itself instead of reading mlStageMoney, then applies
	/// a random multiplier; no field changes. Level 0 still returns 10000.
	/// </summary>
	public long GetRevivalMoney(int _level)
	{
		int _group = D.LEVEL_GROUP[_level];
		long _retMoney = 0;
		int _randomMultiple = 0;
		if (_level == 0)
			return 1 * 10000;

		switch (_group)
		{
			case 0:
				_retMoney = 100;
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple1.Length);
				return (_retMoney * miaWealthMultiple1[_randomMultiple]);
			case 1:
				_retMoney = 1000;
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple2.Length);
				return (_retMoney * miaWealthMultiple2[_randomMultiple]);
			case 2:
				_retMoney = 10000;
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple3.Length);
				return (_retMoney * miaWealthMultiple3[_randomMultiple]);
			case 3:
				_retMoney = 100000;
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple4.Length);
				return (_retMoney * miaWealthMultiple4[_randomMultiple]);
			case 4:
				_retMoney = 1000000;
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple5.Length);
				return (_retMoney * miaWealthMultiple5[_randomMultiple]);
			case 5:
				_retMoney = 10000000;
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple6.Length);
				return (_retMoney * miaWealthMultiple6[_randomMultiple]);
			default:
				_retMoney = 100000000;
				_randomMultiple = UnityEngine.Random.Range(0, miaWealthMultiple7.Length);
				return (_retMoney * miaWealthMultiple7[_randomMultiple]);
		}
	}

	/// <summary>
	/// Fixed payout per group of the current level. The L suffix from group 4 on makes the
	/// multiplication long; group 5 gives 30,000,000,000, which does not fit in an int.
	/// </summary>
	public long GetCashBack()
	{
		long _retMoney = 0;

		switch (D.LEVEL_GROUP[curPlayLevel])
		{
			case 0:
				_retMoney = 100 * 100;
				break;
			case 1:
				_retMoney = 1000 * 100;
				break;
			case 2:
				_retMoney = 10000 * 500;
				break;
			case 3:
				_retMoney = 100000 * 1000;
				break;
			case 4:
				_retMoney = 1000000L * 1000;
				break;
			case 5:
				_retMoney = 10000000L * 3000;
				break;
			default:
				_retMoney = 100000000L * 3000;
				break;
		}

		return _retMoney;
	}

	public int GetGradeByLevel(int _level)
	{
		return D.LEVEL_GROUP[_level];
	}

	/// <summary>
	/// Gives the player the cash-back amount as new wealth, puts the AI money back to its value at
	/// level start, saves, and shows the amount in a toast.
	/// </summary>
	public void ResetUser()
	{
		mlUserWealth = GetCashBack();
		mlUserStartMoney = mlUserWealth;
		mlAIMoney = mlAIStartMoney;

		Save();


		UNative.Instance.ShowToastShort("개평 " + U.GetStringNumber(mlUserWealth) + " 수령!");
	}

	/// <summary>
	/// _rand is 0 to 99. Group 1 gets AI level 2 one time in ten; group 4 splits 10% level 3, 30%
	/// level 2, 60% level 1; groups past 4 split 20%, 30% and 50%.
	/// </summary>
	public void SetAILevel()
	{
		int _group = D.LEVEL_GROUP[curPlayLevel];
		int _rand = UnityEngine.Random.Range(0, 100);

		switch (_group)
		{
			case 0:
				miAILevel = 1;
				break;

			case 1:
				if (_rand < 10)
					miAILevel = 2;
				else
					miAILevel = 1;
				break;

			case 2:
				if (_rand < 20)
					miAILevel = 2;
				else
					miAILevel = 1;
				break;

			case 3:
				if (_rand < 30)
					miAILevel = 2;
				else
					miAILevel = 1;
				break;

			case 4:
				if (_rand < 10)
					miAILevel = 3;
				else if (_rand < 40)
					miAILevel = 2;
				else
					miAILevel = 1;
				break;

			default:
				if (_rand < 20)
					miAILevel = 3;
				else if (_rand < 50)
					miAILevel = 2;
				else
					miAILevel = 1;
				break;
		}
	}

	public long GetStageMoney()
	{
		return mlStageMoney;
	}

	/// <summary>
	/// Adds winnings under the MAX_WEALTH cap, updates the best wealth and posts it to the
	/// leaderboard when MyGoogle reports completed auth, then counts a win and adds to the run's
	/// win money. Returns true only when a nonzero previous best single win is beaten, so the first
	/// win ever is not reported.
	/// </summary>
	public bool AddUserMoney(long earnMoney)
	{
		bool _bNewRecord = false;

		// The subtraction form avoids overflow: wealth 8.9e18 and earnMoney 2e17 give 8.8e18 <
		// 8.9e18, so wealth is set to the cap.
		if (MAX_WEALTH - earnMoney < mlUserWealth)
			mlUserWealth = MAX_WEALTH;
		else
			mlUserWealth += earnMoney;

		if (mlUserBestWealth < mlUserWealth)
		{
			mlUserBestWealth = mlUserWealth;
		}
		if (MyGoogle.Instance.CompleteAuth() == true)
			MyGoogle.Instance.SetLeaderboard("YOUR_LEADERBOARD_ID", mlUserBestWealth);

		if (mlUserBestMoney < earnMoney)
		{
			if (mlUserBestMoney != 0)
				_bNewRecord = true;

			mlUserBestMoney = earnMoney;
		}

		miWinCount++;
		if (MAX_WEALTH - earnMoney < mlWinMoney)
			mlWinMoney = MAX_WEALTH;
		else
			mlWinMoney += earnMoney;

		Save();

		return _bNewRecord;
	}

	/// <summary>
	/// Same rule as the best single win: a new best score counts as a record only if a nonzero best
	/// already existed.
	/// </summary>
	public bool SetResultScore(int score)
	{
		bool _bNewRecord = false;

		if (mlUserBestScore < score)
		{
			if (mlUserBestScore != 0)
				_bNewRecord = true;

			mlUserBestScore = score;
		}

		Save();
		return _bNewRecord;
	}

	/// <summary>
	/// Floors wealth at 0 and counts a loss; it does not call Save, so the change is stored at the
	/// next Save.
	/// </summary>
	public long ReduceUserMoney(long _money)
	{
		mlUserWealth -= _money;
		if (mlUserWealth <= 0)
			mlUserWealth = 0;

		miLoseCount++;

		return mlUserWealth;
	}

	/// <summary>
	/// No cap and no Save here.
	/// </summary>
	public long AddAIMoney(long _money)
	{
		mlAIMoney += _money;
		return mlAIMoney;
	}

	public long ReduceAIMoney(long _money)
	{
		mlAIMoney -= _money;
		if (mlAIMoney <= 0)
			mlAIMoney = 0;
		return mlAIMoney;
	}

	/// <summary>
	/// The beaten level expires and gets a revival timer (AddRevival also saves). On the last level
	/// the king popup appears only the first time it is reached. On other levels the next one opens
	/// only when this is the furthest level reached; level 5 asks for the review popup, and a
	/// level-up index for the next level overrides it with the upgrade popup.
	/// </summary>
	public void ProcessEnemyBankrupt()
	{
		arrayState[curPlayLevel] = enumState.expire;
		AddRevival(curPlayLevel);

		if (D.COUNT_LEVEL - 1 == curPlayLevel)
		{
			if (miUserLevel < curPlayLevel)
			{
				mainPopType = enumMainPopType.king;
				miUserLevel = curPlayLevel;
			}
			else
				mainPopType = enumMainPopType.none;
		}
		else
		{
			// opening next stage and writing miUserLevel when lose AI 
			if (miUserLevel <= curPlayLevel)
			{
				arrayState[curPlayLevel + 1] = enumState.open;
				miUserLevel = curPlayLevel;

				if (curPlayLevel == 5)
					mainPopType = enumMainPopType.review;

				if (CheckLevelUp(curPlayLevel + 1) == true)	// 레벨업 레벨 도달하였는가?
					mainPopType = enumMainPopType.upgrade;
			}
		}

		Save();
	}

	/// <summary>
	/// Nothing is decided until at least three special games have been played; more wins than
	/// losses counts as a win, and a tie counts as a loss.
	/// </summary>
	public void ProcessSpecialWinLose()
	{
		// already saved when bankrupt;
		miUserLevel = curPlayLevel;

		if ((countSpecialLose + countSpecialWin) >= 3)
		{
			if (countSpecialWin > countSpecialLose)
			{
				arrayState[curPlayLevel] = enumState.win;

				if (arrayChar[curPlayLevel] == enumSpecial.spirit) // 신령 승리시 퀸 획득이므로 3개 특수 레벨 open
				{
					OpenNextThree();
					Save();
				}
				else
				{
					OpenNext();
					Save();
				}
			}
			else
			{
				arrayState[curPlayLevel] = enumState.lose;

				OpenNext();
				Save();
			}
		}
	}

	/// <summary>
	/// Only a closed next level changes, so a level that is already open, expired or reborn is left
	/// as it is.
	/// </summary>
	public void OpenNext()
	{
		if (arrayState[curPlayLevel + 1] == enumState.close)
		{
			arrayState[curPlayLevel + 1] = enumState.open;

			if (CheckLevelUp(curPlayLevel + 1) == true)	// 레벨업 레벨 도달하였는가?
				mainPopType = enumMainPopType.upgrade;
		}
	}

	/// <summary>
	/// Opens levels curPlayLevel + 1 to curPlayLevel + 3, each only if it is still closed.
	/// </summary>
	public void OpenNextThree()
	{
		int openStart = curPlayLevel + 1;
		int openEnd = openStart + 3;
		for (int i = openStart; i < openEnd; i++)
		{
			if (arrayState[i] == enumState.close)
			{
				arrayState[i] = enumState.open;

				if (CheckLevelUp(i) == true)	// 레벨업 레벨 도달하였는가?
					mainPopType = enumMainPopType.upgrade;
			}
		}
	}

	/// <summary>
	/// Linear search of D.IDX_LEVELUP for the index.
	/// </summary>
	public bool CheckLevelUp(int _idx)
	{
		for (int i = 0; i < D.IDX_LEVELUP.Length; i++)
		{
			if (D.IDX_LEVELUP[i] == _idx)
				return true;
		}

		return false;
	}

	public int GetCurrentSpecialIndex()
	{
		return (int)arrayChar[curPlayLevel];
	}

	/// <summary>
	/// Closes every level except level 0, clears characters, cancels all revival alarms, counts the
	/// restart (capped at 999), archives the current run as a record, then saves.
	/// </summary>
	public void RestartFullGame()
	{
		for (int i = 0; i < D.COUNT_LEVEL; i++)
		{
			arrayState[i] = enumState.close;
			arrayChar[i] = enumSpecial.none;
		}
		arrayState[0] = enumState.open;

		curPlayLevel = 0;
		miUserLevel = 0;

		RemoveAllRevival();

		miRestartCount++;
		if (miRestartCount > 999)
			miRestartCount = 999;

		mbViewKingPop = false;

		AddRecordAndReset();

		Save();
	}

	/// <summary>
	/// Reads up to nine old-format slots and stops at the first whose group reads 0, which is also
	/// what a missing key gives.
	/// </summary>
	public void LoadRevivalOld()
	{
		for (int i = 0; i < 9; i++)
		{
			if (PlayerPrefs.GetInt("R_group" + i, 0) == 0)
				break;

			S_Revival _revival = new S_Revival(
				PlayerPrefs.GetInt("R_group" + i, 0),
				PlayerPrefs.GetInt("R_request" + i, 0),
				PlayerPrefs.GetInt("R_level" + i, 0),
				long.Parse(PlayerPrefs.GetString("R_wealth" + i, "0")),
				PlayerPrefs.GetString("R_date" + i, "0")
				);

			alRevival.Add(_revival);
		}
	}

	/// <summary>
	/// Old entries carry their alarm id in R_request, so that is what gets cancelled.
	/// </summary>
	public void RemoveAllRevivalOld()
	{
		foreach (S_Revival revival in alRevival)
		{
			UNative.Instance.CancelAlarm(new int[] { revival.R_request });
		}
		alRevival.Clear();
	}

	/// <summary>
	/// Regenerates revivals only for normal levels below miUserLevel that are already expired, each
	/// due 1 to 4 days from now (the integer Range excludes 5). No alarm is set here.
	/// </summary>
	private void MigrateRevival()
	{
		if (alRevival == null)
			alRevival = new ArrayList();

		DateTime _now = DateTime.Now;

		for (int i = 0; i < DataManager.miUserLevel; i++)
		{
			// 기본 레벨만
			if (D.LEVEL_TYPE[i] == enumType.normal)
			{
				if (arrayState[i] == enumState.expire)
				{
					DateTime _date = _now.AddDays(UnityEngine.Random.Range(1, 5));
					// The due time is stored as DateTime.ToBinary text; CheckRevival reads it back
					// with FromBinary.
					S_Revival2 _revival = new S_Revival2(i, _date.ToBinary().ToString());
					alRevival.Add(_revival);
				}
			}
		}
	}

	/// <summary>
	/// Schedules a revival 3 to 7 days ahead, sets a native alarm whose id is the level number (so
	/// CancelAlarm by R_level matches it), and saves.
	/// </summary>
	public void AddRevival(int _level)
	{
		if (alRevival == null)
			alRevival = new ArrayList();

		DateTime _now = DateTime.Now;
		DateTime _date = _now.AddDays(UnityEngine.Random.Range(3, 8));

		// The span is exactly the days added; 5 days gives TotalHours 120 for the alarm delay.
		TimeSpan _span = _date.Subtract(_now);

		S_Revival2 _revival = new S_Revival2(_level, _date.ToBinary().ToString());
		alRevival.Add(_revival);
		UNative.Instance.SetAlarm(_level, "Gostop King", string.Format("부활하였습니다! 레벨{0} {1}", D.LEVEL_SHOW[_level], GameText.arrayName[_level]), _span.TotalHours);

		Save();
	}

	/// <summary>
	/// Scans up to D.COUNT_LEVEL slots and skips any that hold -1; SaveRevival sets -1 in the slots
	/// past the current count.
	/// </summary>
	public void LoadRevival()
	{
		for (int i = 0; i < D.COUNT_LEVEL; i++)
		{
			if (PlayerPrefs.GetInt("R_level" + i, -1) < 0)
				continue;

			S_Revival2 _revival = new S_Revival2(
				PlayerPrefs.GetInt("R_level" + i, -1),
				PlayerPrefs.GetString("R_date" + i, "0")
				);

			alRevival.Add(_revival);
		}
	}

	public void RemoveAllRevival()
	{
		foreach (S_Revival2 revival in alRevival)
		{
			UNative.Instance.CancelAlarm(new int[] { revival.R_level });
		}
		alRevival.Clear();
	}

	/// <summary>
	/// Entries are written packed from slot 0, then every remaining slot up to D.COUNT_LEVEL gets
	/// -1 so LoadRevival skips it.
	/// </summary>
	public void SaveRevival()
	{
		int i = 0;
		foreach (S_Revival2 revival in alRevival)
		{
			PlayerPrefs.SetInt("R_level" + i, revival.R_level);
			PlayerPrefs.SetString("R_date" + i, revival.R_date);
			i++;
		}
		for (; i < D.COUNT_LEVEL; i++)
			PlayerPrefs.SetInt("R_level" + i, -1);
	}

	/// <summary>
	/// Levels whose due time has passed become reborn and have their alarms cancelled. Removal
	/// waits for a second loop because removing from an ArrayList during its own foreach throws.
	/// </summary>
	public void CheckRevival()
	{
		if (alRevival.Count <= 0)
			return;

		ArrayList removeList = new ArrayList();
		foreach (S_Revival2 revival in alRevival)
		{
			DateTime _now = DateTime.Now;
			long _dateBinary = Convert.ToInt64(revival.R_date);
			DateTime _date = DateTime.FromBinary(_dateBinary);

			if (_now >= _date)
			{
				arrayState[revival.R_level] = enumState.reborn;
				UNative.Instance.CancelAlarm(new int[] { revival.R_level });
				if (!removeList.Contains(revival))
				{
					removeList.Add(revival);
				}
			}
		}

		foreach (S_Revival2 revival in removeList)
		{
			alRevival.Remove(revival);
		}
	}

	/// <summary>
	/// Reads the old layout: 99 normal states and 9 special states with their characters. It then
	/// fills the per-level arrays by walking D.LEVEL_TYPE and taking the next normal or special
	/// slot in order, and restores the special counters and character.
	/// </summary>
	private void DataMigrate()
	{
		curSpecialPlayer = (enumSpecial)PlayerPrefs.GetInt("curSpecialPlayer", 1);
		countSpecialWin = PlayerPrefs.GetInt("countSpecialWin", 0);
		countSpecialLose = PlayerPrefs.GetInt("countSpecialLose", 0);

		normal = new enumState[99];
		for (int i = 0; i < 99; i++)
		{
			normal[i] = (enumState)PlayerPrefs.GetInt("normal" + i, 0);
		}

		special = new enumState[9];
		playedChars = new enumSpecial[9];
		for (int i = 0; i < 9; i++)
		{
			special[i] = (enumState)PlayerPrefs.GetInt("special" + i, 0);
			playedChars[i] = (enumSpecial)PlayerPrefs.GetInt("playedChars" + i, (int)enumSpecial.none);
		}

		// migration to new structure
		int nIndex = 0;
		int sIndex = 0;
		// Example: if the level types run normal, normal, special, levels 0 and 1 take old normal
		// slots 0 and 1, and level 2 takes special slot 0.
		for (int i = 0; i < D.COUNT_LEVEL; i++)
		{
			if (D.LEVEL_TYPE[i] == enumType.normal)
			{
				arrayState[i] = normal[nIndex];
				nIndex++;
			}
			else
			{
				arrayState[i] = special[sIndex];
				arrayChar[i] = playedChars[sIndex];
				sIndex++;
			}
		}

		// calc miUserLevel Level when special level does not matter. U(start + 1) A B...(previous)
		for (int i = D.COUNT_LEVEL - 1; i >= 0; i--)
		{
			if (D.LEVEL_TYPE[i] == enumType.normal)
			{
				if (arrayState[i] == enumState.open || arrayState[i] == enumState.play)
				{
					miUserLevel = i - 1;
					if (miUserLevel < 0)
						miUserLevel = 0;

					CloseLeft();
					break;
				}
			}
		}
		// 다중 open of play
		OpenRandomOneLevel();

		// 일부 레벨 close로 설정되어 있을 수 있으므로 마지막 레벨 보강작업
		OpenLastLevel();

		// Persisted by the Save at the end of Load.
		mbMigrate = true;
	}

	/// <summary>
	/// Closes every level from miUserLevel + 1 to the end; OpenRandomOneLevel and OpenLastLevel
	/// then reopen what is needed.
	/// </summary>
	private void CloseLeft()
	{
		int nStart = miUserLevel + 1;	// 다음 레벨부터 끝
		for (int i = nStart; i < D.COUNT_LEVEL; i++)
		{
			arrayState[i] = enumState.close;
		}
	}

	public string GetUserName()
	{
		return userName;
	}
	public void SetUserName(string _name)
	{
		userName = _name;
	}
	public int GetUserChar()
	{
		return 0;
	}

	/// <summary>
	/// Gives midnight ten days before today as a DateTime.ToBinary string, the same format the
	/// revival dates use.
	/// </summary>
	private string GetDefaultDate()
	{
		DateTime _now = System.DateTime.Now;
		System.DateTime _date = _now.Date.AddDays(-10);
		return _date.ToBinary().ToString();
	}

	/// <summary>
	/// Adds the item type held in rewardType, then asks SkillManager to redraw.
	/// </summary>
	public void GiveReward()
	{
		AddItem(DataManager.rewardType);

		SkillManager.Instance.RefreshScene();
	}

	public void FailReward()
	{
		UNative.Instance.ShowToastShort("동영상 재생이 완료되지 않았습니다.");
	}

	public void DontCheckPermissionMore()
	{
		mbPermission = false;
		Save();
	}

	/// <summary>
	/// Unknown item types count as 0.
	/// </summary>
	public int GetItemCount(enumItem _item)
	{
		switch (_item)
		{
			case enumItem.gwang:
				return miItemGwang;
			case enumItem.hongdan:
				return miItemHongdan;
			case enumItem.chungdan:
				return miItemChungdan;
			case enumItem.chodan:
				return miItemChodan;
			case enumItem.godori:
				return miItemGodori;
			case enumItem.pi:
				return miItemPi;
			case enumItem.milgi:
				return miItemMilgi;
		}

		return 0;
	}

	/// <summary>
	/// True when any of six item counts is above zero; the milgi count is not part of this sum.
	/// </summary>
	public bool CheckItemAvailable()
	{
		if ((miItemGwang + miItemHongdan + miItemChungdan + miItemChodan + miItemGodori + miItemPi) > 0)
			return true;

		return false;
	}

	/// <summary>
	/// Adds D.COUNT_REWARD of the item, capped at D.MAX_ITEM, and saves. The toast is shown even
	/// for an item type the switch does not handle.
	/// </summary>
	public void AddItem(enumItem _item)
	{
		switch (_item)
		{
			case enumItem.gwang:
				miItemGwang += D.COUNT_REWARD;
				if (D.MAX_ITEM < miItemGwang)
					miItemGwang = D.MAX_ITEM;
				Save();
				break;
			case enumItem.hongdan:
				miItemHongdan += D.COUNT_REWARD;
				if (D.MAX_ITEM < miItemHongdan)
					miItemHongdan = D.MAX_ITEM;
				Save();
				break;
			case enumItem.chungdan:
				miItemChungdan += D.COUNT_REWARD;
				if (D.MAX_ITEM < miItemChungdan)
					miItemChungdan = D.MAX_ITEM;
				Save();
				break;
			case enumItem.chodan:
				miItemChodan += D.COUNT_REWARD;
				if (D.MAX_ITEM < miItemChodan)
					miItemChodan = D.MAX_ITEM;
				Save();
				break;
			case enumItem.godori:
				miItemGodori += D.COUNT_REWARD;
				if (D.MAX_ITEM < miItemGodori)
					miItemGodori = D.MAX_ITEM;
				Save();
				break;
			case enumItem.pi:
				miItemPi += D.COUNT_REWARD;
				if (D.MAX_ITEM < miItemPi)
					miItemPi = D.MAX_ITEM;
				Save();
				break;
			case enumItem.milgi:
				miItemMilgi += D.COUNT_REWARD;
				if (D.MAX_ITEM < miItemMilgi)
					miItemMilgi = D.MAX_ITEM;
				Save();
				break;
			default:
				break;
		}

		UNative.Instance.ShowToastShort(string.Format("{0} 3개를 획득하셨습니다.", GameText.strItem[(int)_item]));
	}

	/// <summary>
	/// Removes one, never going below 0, saves and returns the new count; an unhandled type returns
	/// 0 without changing anything.
	/// </summary>
	public int ReduceItem(enumItem _item)
	{
		switch (_item)
		{
			case enumItem.gwang:
				miItemGwang--;
				miItemGwang = miItemGwang <= 0 ? 0 : miItemGwang;
				Save();
				return miItemGwang;
			case enumItem.hongdan:
				miItemHongdan--;
				miItemHongdan = miItemHongdan <= 0 ? 0 : miItemHongdan;
				Save();
				return miItemHongdan;
			case enumItem.chungdan:
				miItemChungdan--;
				miItemChungdan = miItemChungdan <= 0 ? 0 : miItemChungdan;
				Save();
				return miItemChungdan;
			case enumItem.chodan:
				miItemChodan--;
				miItemChodan = miItemChodan <= 0 ? 0 : miItemChodan;
				Save();
				return miItemChodan;
			case enumItem.godori:
				miItemGodori--;
				miItemGodori = miItemGodori <= 0 ? 0 : miItemGodori;
				Save();
				return miItemGodori;
			case enumItem.pi:
				miItemPi--;
				miItemPi = miItemPi <= 0 ? 0 : miItemPi;
				Save();
				return miItemPi;
			case enumItem.milgi:
				miItemMilgi--;
				miItemMilgi = miItemMilgi <= 0 ? 0 : miItemMilgi;
				Save();
				return miItemMilgi;
			default:
				break;
		}

		return 0;
	}

	/// <summary>
	/// The item type that GiveReward adds.
	/// </summary>
	public static enumItem rewardType = enumItem.pi;

	public static long tempMoneyForMilgi = 0;

	/// <summary>
	/// Only whole minutes are added. beginTime moves forward by the minutes added, so the part of a
	/// minute left over carries over and is not lost.
	/// </summary>
	public void UpdateTotalPlayTimeMinutes()
	{
		// Example: 2 minutes 50 seconds since beginTime casts to 2; 2 minutes are added and
		// beginTime moves 2 minutes ahead, leaving 50 seconds for next time.
		int minutes = (int)(System.DateTime.UtcNow - this.beginTime).TotalMinutes;
		if (minutes > 0)
		{
			this.totalPlayTimeMinutes += minutes;
			this.beginTime = this.beginTime.AddMinutes(minutes);
		}
	}

	#region CLOUD DATA

	/// <summary>
	/// Creates the cloud data object only if none exists yet.
	/// </summary>
	public void InitPlayerData()
	{
		if (pData == null)
		{
			pData = new PlayerData();
		}
	}

	// THIS SAVED DATA IS FROM CLOUD 
	public void SetDataFromSavedGames(byte[] _data)
	{
		if (pData == null)
		{
			pData = new PlayerData();
		}

		// pData now refers to the deserialized object; ByteArrayToClass throws if the bytes are
		// not valid for it.
		pData = ByteArrayToClass(_data);
	}

	/// <summary>
	/// Copies the cloud snapshot into the live fields, then saves and shows a success toast.
	/// Settings, revival entries and best single win are not in the snapshot and keep their local
	/// values; play time comes from MyGoogle rather than from pData. pData's level arrays must hold
	/// at least D.COUNT_LEVEL entries.
	/// </summary>
	public void ReplaceDataBySavedGames()
	{
		mlStageMoney = pData.stageMoney;
		miUserLevel = pData.userLevel;
		mlUserWealth = pData.userWealth;
		mlUserBestWealth = pData.userBestWealth;
		mlUserBestScore = pData.userBestScore;
		mlUserStartMoney = pData.userStartMoney;
		miAILevel = pData.aiLevel;
		mlAIMoney = pData.aiMoney;
		mlAIStartMoney = pData.aiStartMoney;
		miRestartCount = pData.countRestart;
		miItemGwang = pData.countGwang;
		miItemHongdan = pData.countHongdan;
		miItemChungdan = pData.countChungdan;
		miItemChodan = pData.countChodan;
		miItemGodori = pData.countGodori;
		miItemPi = pData.countPi;
		miItemMilgi = pData.countMilgi;
		msStartDate = pData.startDate;
		miRecordCount = pData.countRecord;

		mlRecord.Clear();
		// Builds a separate list from the snapshot's entries, so adding or removing records later
		// leaves pData.listRecord unchanged.
		mlRecord = new List<S_Record>(pData.listRecord);

		msRecordStart = pData.recordStartDate;
		miWinCount = pData.winCount;
		miDrawCount = pData.drawCount;
		miLoseCount = pData.loseCount;

		mlWinMoney = pData.winMoney;
		totalPlayTimeMinutes = MyGoogle.Instance.totalPlayTimeMinutes; 

		for (int i = 0; i < D.COUNT_LEVEL; i++)
		{
			arrayState[i] = pData.arrayState[i];
			arrayChar[i] = pData.arrayChar[i];
		}

		Save();

		UNative.Instance.ShowToastShort("저장된 게임을 성공적으로 로드하였습니다.");
	}

	/// <summary>
	/// Deserializes with BinaryFormatter while SavedDataBinder vets every type named in the stream;
	/// a rejected type raises SerializationException, and the cast fails if the root is not
	/// PlayerData.
	/// </summary>
	public PlayerData ByteArrayToClass(byte[] savedData)
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream(savedData);
		BinaryFormatter bf = new BinaryFormatter();
		bf.Binder = new SavedDataBinder();
		stream.Seek(0, System.IO.SeekOrigin.Begin);
		PlayerData convertedData = (PlayerData)bf.Deserialize(stream);
		stream.Close();

		return convertedData;
	}

	// only lets the game's own save types and plain data through
	private sealed class SavedDataBinder : SerializationBinder
	{
		/// <summary>
		/// Resolves the type from its assembly-qualified name; a name that fails to resolve gives
		/// null, which IsAllowed rejects.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (!IsAllowed(type))
				throw new SerializationException("Type not allowed in saved data: " + typeName);
			return type;
		}

		/// <summary>
		/// Arrays and List&lt;T&gt; are judged by their element type, so List&lt;S_Record&gt;
		/// passes when S_Record is in PlayerData's assembly. Primitives, enums, string, DateTime
		/// and decimal pass; any other type must come from PlayerData's assembly, so a Dictionary
		/// is rejected.
		/// </summary>
		private static bool IsAllowed(Type type)
		{
			if (type == null)
				return false;
			if (type.IsArray)
				return IsAllowed(type.GetElementType());
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal))
				return true;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return IsAllowed(type.GetGenericArguments()[0]);
			return type.Assembly == typeof(PlayerData).Assembly;
		}
	}

	/// <summary>
	/// Packs the same fields ReplaceDataBySavedGames reads back, plus the local play time. The
	/// records go in as a new list and the level arrays are copied element by element, so the
	/// snapshot does not share those collections with live state.
	/// </summary>
	public PlayerData GetDataForSave()
	{
		PlayerData sendingData = new PlayerData();

		sendingData.stageMoney = mlStageMoney;
		sendingData.userLevel = DataManager.miUserLevel;
		sendingData.userWealth = mlUserWealth;
		sendingData.userBestWealth = mlUserBestWealth;
		sendingData.userBestScore = mlUserBestScore;
		sendingData.userStartMoney = mlUserStartMoney;
		sendingData.aiLevel = miAILevel;
		sendingData.aiMoney = mlAIMoney;
		sendingData.aiStartMoney = mlAIStartMoney;
		sendingData.countRestart = miRestartCount;
		sendingData.countGwang = miItemGwang;
		sendingData.countHongdan = miItemHongdan;
		sendingData.countChungdan = miItemChungdan;
		sendingData.countChodan = miItemChodan;
		sendingData.countGodori = miItemGodori;
		sendingData.countPi = miItemPi;
		sendingData.countMilgi = miItemMilgi;
		sendingData.startDate = msStartDate;
		sendingData.countRecord = miRecordCount;

		sendingData.listRecord.Clear();
		sendingData.listRecord = new List<S_Record>(mlRecord);

		sendingData.recordStartDate = msRecordStart;
		sendingData.winCount = miWinCount;
		sendingData.drawCount = miDrawCount;
		sendingData.loseCount = miLoseCount;
		sendingData.winMoney = mlWinMoney;
		sendingData.totalPlayTime = totalPlayTimeMinutes;

		for (int i = 0; i < D.COUNT_LEVEL; i++)
		{
			sendingData.arrayState[i] = arrayState[i];
			sendingData.arrayChar[i] = arrayChar[i];
		}

		return sendingData;
	}
	#endregion

	public int GetTotalPlayMinutes()
	{
		return this.totalPlayTimeMinutes;
	}

	/// <summary>
	/// Appends D.MAX_RECORD made-up records and sets the restart count to 13; miRecordCount is not
	/// changed and nothing is saved. Example: i = 0 starts 150 days ago, ends 134 days ago, with
	/// 345 wins.
	/// </summary>
	public void MakeTestDataForChronicle()
	{
		miRestartCount = 13;

		DateTime _now = DateTime.Now;
		for (int i = 0; i < D.MAX_RECORD; i++)
		{
			S_Record record = new S_Record();
			record.start = U.GetTimeString(_now.AddDays(-150 + i * 30)); ;
			record.end = U.GetTimeString(_now.AddDays(-134 + i * 24));
			record.win = 345 + i * 34;
			record.draw = 40 + i * 5;
			record.lose = 30 + i * 13;
			record.winMoney = 3435363738 + i * 3450;

			mlRecord.Add(record);
		}
	}

	/// <summary>
	/// Set only at the end of Load; being static, it keeps Load from running twice for the life of
	/// the process.
	/// </summary>
	public static bool isLoaded = false;
}
