/// <summary>
/// What the city opens when it starts.
/// </summary>
public enum ToOpenInCityIds
{
	DEFAULT = 0,
	ACTIVE_PLAYER_CARD = 1,
	FINISHED_WORLD_NEW_MAP = 2,
	AUTO_LOAD_MAP = 3,
	OPEN_ADS = 4,
}
