/// <summary>
/// Byte-backed ground tile kinds, including solid kinds that each have a broken state.
/// </summary>
public enum GroundType : byte
{
    GroundUndestroyable = 0,
    GroundStone = 1,
    GroundNormal = 2,
    GroundBack = 3,
    GroundSolid1 = 4,
    GroundSolid1Broken = 5,
    GroundSolid2 = 6,
    GroundSolid2Broken = 7,
    GroundUndestroyable2 = 8
}
