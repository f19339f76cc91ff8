// Stand-in for Ultimate Mobile game services (UM_GameServiceManager, UM_Score, UM_Leaderboard...): the player is never connected; leaderboard calls answer failure through their actions.
#pragma warning disable CS0067 // events the game subscribes to that no signed-out or ad-less path raises
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UM_ConnectionState
{
	DISCONNECTED,
	CONNECTING,
	CONNECTED
}

public enum UM_TimeSpan
{
	ALL_TIME
}

public enum UM_CollectionType
{
	GLOBAL_TOP
}

public class UM_Error
{
	public int Code;
	public string Description;
}

public class UM_BaseResult
{
	public bool IsSucceeded;
	public UM_Error Error;

	public bool IsFailed {
		get { return !IsSucceeded; }
	}
}

public class UM_Player
{
	public string PlayerId;
	public string Name;
	public Texture2D SmallPhoto;
}

public class UM_Score
{
	public UM_Player Player;
	public long LongScore;

	public long CurrencyScore {
		get { return LongScore; }
	}
}

public class UM_Leaderboard
{
	public List<UM_Score> scores = new List<UM_Score>();

	public UM_Score GetCurrentPlayerScore(UM_TimeSpan span, UM_CollectionType collection)
	{
		return null;
	}

	public List<UM_Score> GetScoresList(UM_TimeSpan span, UM_CollectionType collection)
	{
		return scores;
	}
}

public class UM_LeaderboardResult : UM_BaseResult
{
	public UM_Leaderboard Leaderboard;
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
	public static event Action OnPlayerConnected;
	public static event Action OnPlayerDisconnected;
	public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;
	public static event Action<UM_LeaderboardResult> ActionScoresListLoaded;

	public UM_ConnectionState ConnectionSate {
		get { return UM_ConnectionState.DISCONNECTED; }
	}

	public bool IsConnected {
		get { return ConnectionSate == UM_ConnectionState.CONNECTED; }
	}

	public UM_Player Player {
		get { return null; }
	}

	/// <summary>
	/// Raises OnPlayerDisconnected at once, while Ultimate Mobile starts a sign-in and raises
	/// OnPlayerConnected when it succeeds.
	/// </summary>
	public void Connect()
	{
		if (OnPlayerDisconnected != null) {
			OnPlayerDisconnected();
		}
	}

	public void Disconnect()
	{
	}

	public UM_Player GetPlayer(string playerId)
	{
		return null;
	}

	public void ShowAchievementsUI()
	{
	}

	public void ShowLeaderBoardsUI()
	{
	}

	public float GetAchievementProgress(string achievementId)
	{
		return 0;
	}

	public void UnlockAchievement(string achievementId)
	{
	}

	/// <summary>
	/// Gives null for every id, while the plugin returns the leaderboard set up under that id in
	/// its settings.
	/// </summary>
	public UM_Leaderboard GetLeaderboard(string leaderboardId)
	{
		return null;
	}

	private static UM_LeaderboardResult signedOut(UM_Leaderboard board)
	{
		return new UM_LeaderboardResult { IsSucceeded = false, Leaderboard = board, Error = new UM_Error { Code = -1, Description = "Player is not signed in" } };
	}

	public void SubmitScore(UM_Leaderboard board, long score, long context)
	{
		if (ActionScoreSubmitted != null) {
			ActionScoreSubmitted(signedOut(board));
		}
	}

	public void LoadPlayerCenteredScores(string leaderboardId, int maxResults, UM_TimeSpan span, UM_CollectionType collection)
	{
		if (ActionScoresListLoaded != null) {
			ActionScoresListLoaded(signedOut(null));
		}
	}
}
