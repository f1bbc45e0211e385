/*
 * Stores the player's PlayerData in a Google Play Games saved-game slot and reads it back,
 * converting it with BinaryFormatter. Each remote operation is a chain of callbacks. An Open...
 * method opens the named slot with longest-playtime conflict resolution. Its callback then reads
 * the slot (LoadGameData), commits to it (SaveGame, DeleteSavedGame) or quits. Loaded bytes are
 * handed to MyGoogle rather than decoded here, and results reach the player as Android toasts
 * through UNative.
 */
using UnityEngine;
using System;
using System.IO;

using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;

public class MySavedGame : MonoBehaviour 
{
	/// <summary>
	/// Set by the first instance to wake, and later copies destroy themselves, so callers and
	/// callbacks all reach this one object.
	/// </summary>
	public static MySavedGame Instance = null;
	/// <summary>
	/// Replaced as a whole by InitFirst and InitWithSavedGame. It is not changed field by field in
	/// this class, apart from userLevel right after construction.
	/// </summary>
	public PlayerData data;
	private float beginTime;

	public static bool showReviewPop = false;
	static private long    stageMoney;       // 계산할 스테이지의 머니
	static private long    winningTip;    // 수익률
	
	void Awake()
	{
		// Set in Awake, before any serialize or deserialize call below, so that Mono's
		// BinaryFormatter uses its reflection-based serializer.
		Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		if(null == Instance)
		{
			// Kept alive across scene loads because the asynchronous saved-game callbacks can
			// arrive after the scene that started them is gone.
			DontDestroyOnLoad(gameObject);
			Instance = this;
			beginTime = Time.time;
		}
		else
		{
			if(Instance != this)
				Destroy(gameObject);
		}
	}

	public void InitFirst()
	{
		data = new PlayerData();
		data.userLevel = 1;
	}

	public void InitWithSavedGame(byte[] savedData)
	{
		// InitFirst runs first, so if deserialization throws, data is left as a fresh level-1
		// PlayerData and not as the previous value.
		InitFirst();
		data = ByteArrayToClass(savedData);
	}	

	public PlayerData GetLoadData()
	{
		return data;
	}	

	/// <summary>
	/// Opens the platform's own picker, listing at most five saves, with delete allowed and
	/// create-new disabled. The choice arrives in OnSavedGameSelected.
	/// </summary>
	public void ShowSelectSavedGame()
	{
		// Can select up to 5 saved games from the native saved games selection UI provided by GPGS
		uint maxNumToDisplay = 5;
		bool allowCreateNew = false;
		bool allowDelete = true;
		
		ISavedGameClient savedGameClient = ((PlayGamesPlatform) Social.Active).SavedGame;
		savedGameClient.ShowSelectSavedGameUI("Select Saved Game",
			maxNumToDisplay,
			allowCreateNew,
			allowDelete,
			OnSavedGameSelected);
	}
	
	public void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
	{
		if (status == SelectUIStatus.SavedGameSelected)
		{
		}
		else
		{
		}
	}
	
	public void OpenForLoad(string filename)
	{
		Debug.Log ("Start OpenForLoad");
		ISavedGameClient savedGameClient = ((PlayGamesPlatform) Social.Active).SavedGame;
		// With UseLongestPlaytime, when cloud and local copies conflict, the copy with the greater
		// recorded played time wins. That time is whatever each commit wrote through
		// WithUpdatedPlayedTime.
		savedGameClient.OpenWithAutomaticConflictResolution
		(filename, DataSource.ReadCacheOrNetwork, 
		 	ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpenedForLoad);
	}

	public void OnSavedGameOpenedForLoad(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			Debug.Log ("Saved Game Open Success !! Start Load.");
			// The opened metadata is registered with MyGoogle before the read is started.
			MyGoogle.Instance.SetSavedGameInfo(game);
			LoadGameData(game);
		}
		else
		{
			// Authentication, internal and timeout errors show a retry-later toast, and
			// BadInputError shows a no-saved-data toast. Any other status shows nothing.
			switch (status) 
			{
				case SavedGameRequestStatus.AuthenticationError:
				case SavedGameRequestStatus.InternalError:
				case SavedGameRequestStatus.TimeoutError:
					UNative.Instance.ShowToastShort ("데이터 로드에 실패하였습니다.\n잠시 뒤에 다시 시도해 주세요.");
					break;
				case SavedGameRequestStatus.BadInputError:
					UNative.Instance.ShowToastShort ("저장된 데이타가 없습니다.");
					break;
			}
		}
	}
	
	private void LoadGameData (ISavedGameMetadata game)
	{
		ISavedGameClient savedGameClient = ((PlayGamesPlatform) Social.Active).SavedGame;
		// Reads the whole slot, and the bytes arrive in OnSavedGameDataRead.
		savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
	}	
	
	public void OnSavedGameDataRead (SavedGameRequestStatus status, byte[] _data)
	{
		if (status == SavedGameRequestStatus.Success) 
		{
			// Both branches pass the bytes on, so MyGoogle.OnSavedGameRead receives a zero-length
			// array when the slot is empty. The empty case also shows the no-saved-data toast.
			if (_data.Length > 0) 
			{
				MyGoogle.Instance.OnSavedGameRead(_data);
			}
			else
			{
				UNative.Instance.ShowToastShort ("저장된 데이타가 없습니다.");
				MyGoogle.Instance.OnSavedGameRead(_data);
			}
		}
		else
		{
			UNative.Instance.ShowToastShort ("데이터 로드에 실패하였습니다.\n잠시 뒤에 다시 시도해 주세요.");
		}
	}		
	
	public void OpenForSave(string filename)
	{
		Debug.Log ("Start OpenForSave");

		// Without a signed-in user the save is skipped without any message.
		if (!Social.localUser.authenticated)
			return;
		
		ISavedGameClient savedGameClient = ((PlayGamesPlatform) Social.Active).SavedGame;
		savedGameClient.OpenWithAutomaticConflictResolution
		(filename, DataSource.ReadCacheOrNetwork, 
		 	ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpenedForSave);
	}

	public void OpenForDelete(string filename)
	{		
		if (!Social.localUser.authenticated)
			return;
		
		ISavedGameClient savedGameClient = ((PlayGamesPlatform) Social.Active).SavedGame;
		savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, 
			                                    ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpenedForDelete);
	}
	
	public void OpenForSaveAndQuit(string filename)
	{
		// With no signed-in user nothing can be saved, so the app quits at once.
		if (!Social.localUser.authenticated) 
		{
			Application.Quit();
			return;
		}
		
		ISavedGameClient savedGameClient = ((PlayGamesPlatform) Social.Active).SavedGame;
		savedGameClient.OpenWithAutomaticConflictResolution
		(filename, DataSource.ReadCacheOrNetwork, 
		 	ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpenedForSaveAndQuit);

		Debug.Log ("SaveWithState : OpenForSaveAndQuit : " + Time.time);
	}
	
	public void OnSavedGameOpenedForSave(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success) 
		{
			// Serializes DataManager's current save data and records its total play minutes as the
			// slot's played time. For example, 90 minutes becomes a TimeSpan of 1:30:00, which
			// then decides later conflicts.
			SaveGame(game, ClassToByteArray(DataManager.Instance.GetDataForSave()), TimeSpan.FromMinutes(DataManager.Instance.GetTotalPlayMinutes()));
		}
		else
		{
			Debug.Log ("Open Fail For Save !!");
		}
	}
	
	public void OnSavedGameOpenedForDelete(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success) 
		{
			if (data == null) 
				data = new PlayerData();

			// Resets data to a fresh level-1 PlayerData and writes it over the slot with a played
			// time of 100 seconds from GetTotalPlayTime. The "delete" is a commit of default data,
			// not a removal of the slot.
			InitFirst();
			
			DeleteSavedGame(game, ClassToByteArray (data), GetTotalPlayTime());
		}
		else
		{
			Debug.Log ("Open Fail For Save !!");
		}
	}	

	public void OnSavedGameOpenedForSaveAndQuit(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		// On success this method only logs, and no commit or quit is started here. On failure the
		// app quits right away.
		if (status == SavedGameRequestStatus.Success) 
		{
			Debug.Log ("Save Game Call And Quit!!");
			Debug.Log ("SaveWithState : OnSavedGameOpenedForSaveAndQuit : " + Time.time);
		}
		else
		{
			Application.Quit();
			Debug.Log ("SaveWithState : OnSavedGameOpenedForSaveAndQuit : Quit : " + Time.time);
		}
	}	
	
	public void SaveGame (ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime) 
	{
		ISavedGameClient savedGameClient = ((PlayGamesPlatform) Social.Active).SavedGame;

		// The description embeds the local time of the save, and the played time feeds
		// longest-playtime conflict resolution.
		SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder ();
		
		builder = builder.WithUpdatedPlayedTime (totalPlaytime)
			.WithUpdatedDescription ("Saved game at " + DateTime.Now);

		SavedGameMetadataUpdate updatedMetadata = builder.Build ();

		savedGameClient.CommitUpdate (game, updatedMetadata, savedData, OnSavedGameWritten);
	}
	
	public void OnSavedGameWritten (SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success) 
		{
			UNative.Instance.ShowToastShort ("서버에 안전하게 저장되었습니다.");
		}
		else
		{
			UNative.Instance.ShowToastShort ("저장에 실패하였습니다. 잠시 뒤에 다시 시도해 주세요.");
		}
	}	
	
	/// <summary>
	/// Same commit as SaveGame, but its callback quits the app whatever the result, so quitting
	/// waits for the write to finish.
	/// </summary>
	public void SaveGameForQuit (ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime) 
	{
		ISavedGameClient savedGameClient = ((PlayGamesPlatform) Social.Active).SavedGame;

		SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder ();
		
		builder = builder.WithUpdatedPlayedTime (totalPlaytime)
			.WithUpdatedDescription ("Saved game at " + DateTime.Now);

		SavedGameMetadataUpdate updatedMetadata = builder.Build ();

		savedGameClient.CommitUpdate (game, updatedMetadata, savedData, OnSavedGameWrittenQuit);

		Debug.Log ("SaveWithState : SaveGameForQuit : " + Time.time);
	}
	
	public void OnSavedGameWrittenQuit (SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success) 
		{
			Debug.Log ("SaveWithState : OnSavedGameWrittenQuit : Success : " + Time.time);
		}
		else
		{
			Debug.Log ("SaveWithState : OnSavedGameWrittenQuit : Fail : " + Time.time);
		}	
		
		// Placed after both branches so that a failed write still ends the app.
		Application.Quit();
	}		
	
	/// <summary>
	/// Serializes the whole object graph of player1 into memory. PlayerData and everything it
	/// references must be marked serializable, or Serialize throws.
	/// </summary>
	public byte[] ClassToByteArray (PlayerData player1)
	{
		// Convert the class to a byte array
		BinaryFormatter bf = new BinaryFormatter();
		MemoryStream ms = new MemoryStream();
		bf.Serialize(ms, player1);
		ms.Seek(0, 0);
		return ms.ToArray();
	}

	public PlayerData ByteArrayToClass (byte[] savedData)
	{
		Debug.Log ("ByteArrayToClass ========================================("+savedData.Length+")");
		// ByteArray to Class
		MemoryStream ms = new MemoryStream(savedData);
		BinaryFormatter bfm = new BinaryFormatter();
		ms.Seek(0,0);
		Debug.Log ("Before Deserialize");
		// Throws on an empty or malformed array, and the cast throws if the stream holds another
		// type. Callers get no null fallback.
		PlayerData copy = (PlayerData)bfm.Deserialize(ms);

		ms.Close();

		return copy;
	}

	/// <summary>
	/// Always returns 100 seconds (0 h, 0 min, 100 s), which the delete path records as the played
	/// time.
	/// </summary>
	public TimeSpan GetTotalPlayTime()
	{
		return new TimeSpan(0, 0, 100);
	}

	public void DeleteSavedGame (ISavedGameMetadata game, byte[] savedData, System.TimeSpan totalPlaytime) 
	{
		ISavedGameClient savedGameClient = ((PlayGamesPlatform) Social.Active).SavedGame;
		
		SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder ();
		
		builder = builder.WithUpdatedPlayedTime (totalPlaytime)
		.WithUpdatedDescription ("Saved game at " + DateTime.Now);
		
		SavedGameMetadataUpdate updatedMetadata = builder.Build ();

		// The result goes to OnSavedGameWrittenUpdate, which reports a reset rather than a save.
		savedGameClient.CommitUpdate (game, updatedMetadata, savedData, OnSavedGameWrittenUpdate);
	}		
	
	public void OnSavedGameWrittenUpdate (SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success) 
		{
			UNative.Instance.ShowToastShort ("구글에 저장된 데이터를 초기화 하였습니다.");
		}
		else
		{
			UNative.Instance.ShowToastShort ("초기화에 실패하였습니다. 잠시 뒤에 다시 시도해 주세요.");
		}
	}		
}
