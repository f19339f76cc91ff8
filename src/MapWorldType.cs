/// <summary>
/// Byte-backed world modes: normal, deep dig and time dig.
/// </summary>
public enum MapWorldType : byte
{
    single_normal = 0,
    single_deep_dig = 1,
    single_time_dig = 2,
}
