/// <summary>
/// State of one slot of the daily reward calendar; the default is locked.
/// </summary>
public enum RewardTypes : byte
{
	RewardNotAvailable = 0,
	RewardAvailable = 1,
	RewardClaimed = 2,
}
