/// <summary>
/// The config this game saves; it keeps what TORVOROSavableGameConfig holds.
/// </summary>
public class GameConfig : TORVOROSavableGameConfig
{
}
