/// <summary>
/// Ids for data tables; after WorldTypes the numbering jumps from 1 to 20.
/// </summary>
public enum CSVData
{
    None= 0,
    WorldTypes = 1,
    Global = 20,
    Diggers = 21,
    Actions = 22,
    Rewards = 23,
    Daily = 24,
}
