/// <summary>
/// Leaderboard ids: experience, found minerals, diamonds.
/// </summary>
public class GameCenter
{
	public static readonly string[] skiLeaderboardsTable = { "leaderboard_experience", "leaderboard_minerals", "leaderboard_diamonds" };
}
