/// <summary>
/// Kinds of building a map cell can hold, with 0 meaning no building.
/// </summary>
public enum BuildingInMapType{
    BuildingNone = 0,
    BuildingUnavalable = 1,
    BuildingGemsStore = 2,
    BuildingWorkshop = 3,
    BuildingTeleport = 4,
    BuildingBlacksmith = 5,
    BuildingMarketplace = 6,
    BuildingActionsUpgrades = 7,
    BuildingMine = 8
}
