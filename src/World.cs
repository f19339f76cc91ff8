/// <summary>
/// World ids, stored as a byte in the save.
/// </summary>
public enum World : byte
{
}
