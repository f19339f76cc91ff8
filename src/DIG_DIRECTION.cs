/// <summary>
/// Dig directions with DIG_NONE at -1, so down is 0.
/// </summary>
public enum DIG_DIRECTION {
    DIG_NONE = -1,
    DIG_DOWN = 0,
    DIG_LEFT = 1,
    DIG_RIGHT = 2
}
