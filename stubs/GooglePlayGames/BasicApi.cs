// Stand-in for the Google Play Games plugin's BasicApi and its saved-game client. Saved games are files under
// Application.persistentDataPath/gpgs/saves (data + metadata), as the server keeps them between runs. Callbacks run at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork = 1 }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	// The project imports this namespace but uses nothing from it.
	public class Invitation { }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }
	public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2, AuthenticationError = -3 }
	public enum ConflictResolutionStrategy { UseLongestPlaytime }

	public interface ISavedGameMetadata
	{
		bool IsOpen { get; }
		string Filename { get; }
		string Description { get; }
		TimeSpan TotalTimePlayed { get; }
		DateTime LastModifiedTimestamp { get; }
	}

	public struct SavedGameMetadataUpdate
	{
		readonly string description;
		readonly TimeSpan? playedTime;
		SavedGameMetadataUpdate(Builder b) { description = b.description; playedTime = b.playedTime; }
		public bool IsDescriptionUpdated { get { return description != null; } }
		public string UpdatedDescription { get { return description; } }
		public TimeSpan? UpdatedPlayedTime { get { return playedTime; } }

		public struct Builder
		{
			internal string description;
			internal TimeSpan? playedTime;
			public Builder WithUpdatedDescription(string newDescription) { description = newDescription; return this; }
			public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) { playedTime = newPlayedTime; return this; }
			public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(this); }
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
			Action<SelectUIStatus, ISavedGameMetadata> callback);
	}

	class SavedGameMetadata : ISavedGameMetadata
	{
		public SavedGameMetadata(string name, string desc, TimeSpan played, DateTime modified)
		{ Filename = name; Description = desc; TotalTimePlayed = played; LastModifiedTimestamp = modified; }
		public bool IsOpen { get; set; }
		public string Filename { get; private set; }
		public string Description { get; private set; }
		public TimeSpan TotalTimePlayed { get; private set; }
		public DateTime LastModifiedTimestamp { get; private set; }
	}

	class SavedGameClient : ISavedGameClient
	{
		// The name a save made from the selection UI gets.
		public const string DefaultName = "SavedGame";
		static readonly Regex ValidName = new Regex(@"^[a-zA-Z0-9\-._~]{1,100}$");
		readonly PlayGamesPlatform platform;
		public SavedGameClient(PlayGamesPlatform p) { platform = p; }

		static string Dir
		{
			get
			{
				string dir = Path.Combine(Application.persistentDataPath, "gpgs", "saves");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		// Metadata file: played-time ticks, modified ticks, then the description.
		static SavedGameMetadata ReadMeta(string name)
		{
			string file = Path.Combine(Dir, name + ".meta");
			if (!File.Exists(file)) return null;
			string[] l = File.ReadAllLines(file);
			return new SavedGameMetadata(name, string.Join("\n", l.Skip(2)), TimeSpan.FromTicks(long.Parse(l[0])), new DateTime(long.Parse(l[1])));
		}

		static void Write(SavedGameMetadata m, byte[] data)
		{
			File.WriteAllBytes(Path.Combine(Dir, m.Filename + ".dat"), data);
			File.WriteAllText(Path.Combine(Dir, m.Filename + ".meta"),
				m.TotalTimePlayed.Ticks + "\n" + m.LastModifiedTimestamp.Ticks + "\n" + m.Description);
		}

		// Opening a name that does not exist yet creates an empty save, as the server does. One device: no conflicts.
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!platform.IsAuthenticated()) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
			if (filename == null || !ValidName.IsMatch(filename)) { callback(SavedGameRequestStatus.BadInputError, null); return; }
			SavedGameMetadata m = ReadMeta(filename);
			if (m == null) Write(m = new SavedGameMetadata(filename, "", TimeSpan.Zero, DateTime.Now), new byte[0]);
			m.IsOpen = true;
			callback(SavedGameRequestStatus.Success, m);
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			if (!platform.IsAuthenticated()) { completedCallback(SavedGameRequestStatus.AuthenticationError, null); return; }
			if (metadata == null || !metadata.IsOpen) { completedCallback(SavedGameRequestStatus.BadInputError, null); return; }
			completedCallback(SavedGameRequestStatus.Success, File.ReadAllBytes(Path.Combine(Dir, metadata.Filename + ".dat")));
		}

		// Writes the data and the updated metadata; the committed save is closed.
		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!platform.IsAuthenticated()) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
			if (metadata == null || !metadata.IsOpen) { callback(SavedGameRequestStatus.BadInputError, null); return; }
			SavedGameMetadata m = new SavedGameMetadata(metadata.Filename,
				updateForMetadata.IsDescriptionUpdated ? updateForMetadata.UpdatedDescription : metadata.Description,
				updateForMetadata.UpdatedPlayedTime ?? metadata.TotalTimePlayed, DateTime.Now);
			Write(m, updatedBinaryData);
			((SavedGameMetadata)metadata).IsOpen = false;
			callback(SavedGameRequestStatus.Success, m);
		}

		// No UI: the player picks the most recent save; with none, a new save under DefaultName if creating is
		// allowed, otherwise the UI is closed.
		public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
			Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			if (!platform.IsAuthenticated()) { callback(SelectUIStatus.AuthenticationError, null); return; }
			// uiTitle and showDeleteSaveUI are ignored here, whereas the plugin shows a selection
			// screen with that title and, when asked, a delete option.
			SavedGameMetadata first = Directory.GetFiles(Dir, "*.meta")
				.Select(f => ReadMeta(Path.GetFileNameWithoutExtension(f)))
				.OrderByDescending(m => m.LastModifiedTimestamp).Take((int)maxDisplayedSavedGames).FirstOrDefault();
			if (first == null && showCreateSaveUI) first = new SavedGameMetadata(DefaultName, "", TimeSpan.Zero, DateTime.Now);
			if (first == null) callback(SelectUIStatus.UserClosedUI, null);
			else callback(SelectUIStatus.SavedGameSelected, first);
		}
	}
}
