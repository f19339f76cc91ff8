/// <summary>
/// Byte-backed dig directions with DigNone at 0, one higher than DIG_DIRECTION.
/// </summary>
public enum DigDirection : byte{
    DigNone = 0,
    DigDown = 1,
    DigLeft = 2,
    DigRight = 3
}
