/// <summary>
/// State of the scene in play; the digger moves only while it is GameRun.
/// </summary>
public enum ZalveTixStatus
{
	GameNone,
	GameRun,
	GamePause,
	GameEnd
}
