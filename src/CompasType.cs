/// <summary>
/// Byte-backed compass modes; compasNone is 0 and the rest count up from 1.
/// </summary>
public enum CompasType  : byte {
    compasNone = 0,
    compasBuildBase,
    compasFindNearBase,
    compasTeleport,
    compasFindTreasure,
    compasFindGems,
    compasFindPuzzle
}
