// Stand-in for Google Play saved games (GooglePlaySavedGamesManager, GP_*): the player is signed out, so every load and save answers failure through its action.
#pragma warning disable CS0067 // events the game subscribes to that no signed-out or ad-less path raises
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayResult
{
	public bool IsSucceeded;
	public string Message;

	public bool IsFailed {
		get { return !IsSucceeded; }
	}

	public override string ToString()
	{
		return Message;
	}
}

public class GP_SnapshotMeta
{
	public string Title;
	public long LastModifiedTimestamp;
}

public class GP_Snapshot
{
	public GP_SnapshotMeta meta = new GP_SnapshotMeta();
	public byte[] bytes;

	public string stringData {
		get { return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes); }
	}
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
	public GP_Snapshot Snapshot;
}

public class GP_SnapshotConflict
{
	public GP_Snapshot Snapshot;
	public GP_Snapshot ConflictingSnapshot;
	public GP_Snapshot resolvedWith;

	/// <summary>
	/// Only records the choice here, while the plugin hands the chosen snapshot to Google Play to
	/// settle the conflict.
	/// </summary>
	public void Resolve(GP_Snapshot snapshot)
	{
		resolvedWith = snapshot;
	}
}

public class GooglePlaySavedGamesManager : SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>
{
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
	public static event Action ActionNewGameSaveRequest;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
	public static event Action<GP_SnapshotConflict> ActionConflict;

	public List<GP_SnapshotMeta> AvailableGameSaves = new List<GP_SnapshotMeta>();

	private static GP_SpanshotLoadResult signedOut()
	{
		return new GP_SpanshotLoadResult { IsSucceeded = false, Message = "Player is not signed in" };
	}

	public void LoadSpanshotByName(string name)
	{
		if (ActionGameSaveLoaded != null) {
			ActionGameSaveLoaded(signedOut());
		}
	}

	/// <summary>
	/// Does nothing here, while the plugin deletes the named snapshot from the player's saved
	/// games.
	/// </summary>
	public void DeleteSpanshotByName(string name)
	{
	}

	public void CreateNewSnapshot(string name, string description, Texture2D image, byte[] data, long playedTime)
	{
		if (ActionGameSaveResult != null) {
			ActionGameSaveResult(signedOut());
		}
	}
}
