using TORVOROInterfaces;

/// <summary>
/// The game's global values: the GLOBAL rows of the data table and the "data" JSON.
/// </summary>
public class TORVOROData : TORVOROInterfaceData
{
}
