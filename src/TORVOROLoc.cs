/// <summary>
/// TORVORO localization class.
/// </summary>
public static class TORVOROLoc  {

    /// <summary>
    /// Get the specified sentence in the current language.
    /// </summary>
    /// <param name="text">Key text.</param>
    public static string Get(string text) {
        return TORVOROLocalization.Get(text);
    }

    /// <summary>
    /// Get the localized string in current language.
    /// </summary>
    /// <param name="text">text key.</param>
    /// <param name="value">Use for plurals</param>
    public static string Get(string text,int value) {
        // The count becomes part of the key, so Get("coin", 3) looks up "coin_3" and each count
        // needs its own entry.
        return TORVOROLocalization.Get(text+"_"+value);
    }
}
