/// <summary>
/// The config this game saves: what TORVOROSavableGameConfig holds and the player's progress.
/// </summary>
public class GameConfig : TORVOROSavableGameConfig
{
	public GameProgress progress = new GameProgress();
}
