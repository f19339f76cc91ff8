/// <summary>
/// Player particle effects; None is -1, Teleport 0 and DestroyPlayer 1.
/// </summary>
public enum PlayerParticleTypes : int
{
    None = -1,
    Teleport = 0,
    DestroyPlayer
}
