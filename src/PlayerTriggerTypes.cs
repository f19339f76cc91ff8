/*
 * Groups trigger names as static strings. Several names share one value, so a comparison against
 * "death" or "hit" cannot tell them apart.
 */
using UnityEngine;


public struct PlayerTriggerTypes
{
    /// <summary>
    /// No initializer is given, so this field is null.
    /// </summary>
    public static string None;
    // Типы триггеров
    public static string Teleport = "teleport";
    public static string Reset = "reset";
    public static string DeathFallHit = "death";
    public static string DeathExplosion = "death";
    public static string Death = "death";
    public static string DeathGas = "death";
    public static string DeathWater = "iceDeath";
    public static string DeathLawa = "lawaDeath";
    public static string DeathStone = "stoneDeath";
    public static string Hit = "hit";
    public static string HitShield = "hit";
}
