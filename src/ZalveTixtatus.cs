/// <summary>
/// State of the scene in play; the digger moves only while it is GameRun.
/// </summary>
public enum ZalveTixtatus
{
	GameNone,
	GameRun,
	GamePause,
	GameEnd
}
