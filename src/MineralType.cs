/*
 * Byte-backed codes for map cells, stored unchanged in SaveWorld.worldArray and written there by
 * WorldRandomizerUtils. Values 0–30 are plain minerals, 31–45 treasures, 46–51 special treasures,
 * 97–114 objects and hazards, 200–205 effect states, and 249–255 empty, ground and immortal cells.
 * Declaration order is not value order, so ranges must be judged by the numbers.
 */
using UnityEngine;

public enum MineralType : byte
{
    /// <summary>
    /// These sit just below the 100–114 block, apart from the minerals that start at 0.
    /// </summary>
    MineralTeleport = 97,
    MineralWoodHolder = 98,
    MineralMetalHolder = 99,

    MineralLawa_0 = 100,
    MineralLawa_1 = 101,
    MineralGas_0 = 102,
    MineralGas_1 = 103,
    MineralStone_0 = 104,
    MineralExplosionStone_0 = 105,
    MineralExplosionStone_1 = 106,
    MineralMine_0 = 107,
    MineralMine_1 = 108,
    MineralWater_0 = 109,
    MineralImmortal_Base = 110,
    MineralHardToDestroy_1 = 111,
    MineralHardToDestroy_AlmostDestroyed_1 = 112,
    MineralHardToDestroy_2 = 113,
    MineralHardToDestroy_AlmostDestroyed_2 = 114,

    /// <summary>
    /// The 200 block holds digging and explosion states rather than placed content.
    /// </summary>
    MineralDigging = 200,
    MineralGasExplosion = 201,
    MineralLawaExplosion = 202,
    MineralWaterExplosion = 203,
    MineralExplosion = 204,
    MineralExplosion2 = 205,

    /// <summary>
    /// The generator uses MineralEmpty for the top row and for rolls that land in the empty band.
    /// </summary>
    MineralEmpty = 249,

    /// <summary>
    /// MineralGroundOnly is the generator's fallback whenever a list gives no usable entry.
    /// </summary>
    MineralGroundOnly = 251,
    MineralDeath = 252,

    /// <summary>
    /// MineralBaseEmpty clears the pocket around each base; 250 is declared after 252 but has the
    /// lower value.
    /// </summary>
    MineralBaseEmpty = 250,
    MineralImmortal = 254,
    MineralUnknown = 253,
    MineralImmortal2 = 255,

    /// <summary>
    /// Plain minerals run from 0 to 30 without gaps.
    /// </summary>
    Mineral_0 = 0,
    Mineral_1 = 1,
    Mineral_2 = 2,
    Mineral_3 = 3,
    Mineral_4 = 4,
    Mineral_5 = 5,
    Mineral_6 = 6,
    Mineral_7 = 7,
    Mineral_8 = 8,
    Mineral_9 = 9,
    Mineral_10 = 10,
    Mineral_11 = 11,
    Mineral_12 = 12,
    Mineral_13 = 13,
    Mineral_14 = 14,
    Mineral_15 = 15,
    Mineral_16 = 16,
    Mineral_17 = 17,
    Mineral_18 = 18,
    Mineral_19 = 19,
    Mineral_20 = 20,
    Mineral_21 = 21,
    Mineral_22 = 22,
    Mineral_23 = 23,
    Mineral_24 = 24,
    Mineral_25 = 25,
    Mineral_26 = 26,
    Mineral_27 = 27,
    Mineral_28 = 28,
    Mineral_29 = 29,
    Mineral_30 = 30,
    Mineral_Treasure_0 = 31,
    Mineral_Treasure_1 = 32,
    Mineral_Treasure_2 = 33,
    Mineral_Treasure_3 = 34,
    Mineral_Treasure_4 = 35,
    Mineral_Treasure_5 = 36,
    Mineral_Treasure_6 = 37,
    Mineral_Treasure_7 = 38,
    Mineral_Treasure_8 = 39,
    Mineral_Treasure_9 = 40,
    Mineral_Treasure_10 = 41,
    Mineral_Treasure_11 = 42,
    Mineral_Treasure_12 = 43,
    Mineral_Treasure_13 = 44,
    Mineral_Treasure_14 = 45,
    /// <summary>
    /// WorldRandomizerUtils sorts non-mineral entries at 46 or above into its special list, and
    /// randomPuzzles places Mineral_Special_Treasure_6.
    /// </summary>
    Mineral_Special_Treasure_1 = 46,
    Mineral_Special_Treasure_2 = 47,
    Mineral_Special_Treasure_3 = 48,
    Mineral_Special_Treasure_4 = 49,
    Mineral_Special_Treasure_5 = 50,
    Mineral_Special_Treasure_6 = 51,
}
