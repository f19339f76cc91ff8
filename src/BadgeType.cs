/// <summary>
/// Badge slots, numbered from 0: rewards, diggers, two update kinds, free money and five daily
/// badges.
/// </summary>
public enum BadgeType
{
    BadgeRewards = 0,
    BadgeDiggers = 1,
    BadgeDiggerUpdates = 2,
    BadgeItemsUpdates = 3,
    BadgeFreeMoney = 4,
    BadgeDaily1 = 5,
    BadgeDaily2 = 6,
    BadgeDaily3 = 7,
    BadgeDaily4 = 8,
    BadgeDaily5 = 9,
}
