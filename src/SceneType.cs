/// <summary>
/// Scenes that attach the world in play.
/// </summary>
public enum SceneType
{
	GAME_ICE = 0,
	GAME_MAP_ICE = 1,
}
