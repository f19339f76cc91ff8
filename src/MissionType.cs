/// <summary>
/// Byte-backed mission ids starting at 1; none is 0, so default(MissionType) matches no named
/// member.
/// </summary>
public enum MissionType : byte {
    Mission_Mineral_0_0 = 1,
    Mission_Mineral_0_1 = 2,
    Mission_Mineral_0_2 = 3,
    Mission_Mineral_0_3 = 4,
    Mission_Mineral_0_4 = 5,
    Mission_Mineral_0_5 = 6,
    Mission_Mineral_0_6 = 7,
    Mission_Mineral_0_7 = 8,
    Mission_Mineral_0_8 = 9,
    Mission_Mineral_0_9 = 10,
    Mission_Mineral_0_10 = 11,
    Mission_Mineral_0_11 = 12,
    Mission_Mineral_0_12 = 13,
    Mission_Mineral_0_13 = 14,
    Mission_Mineral_0_14 = 15
}
