using System.Collections.Generic;

/// <summary>
/// Shared static state. TORVORO's startup wait loops poll the volatile flags, and other code sets them.
/// </summary>
public class TORVOROConst
{
    public static bool isWindowsMobile = false;
    public static bool isMobileDevice = true; // os Android & IOS

    public static volatile string TORVOROStatus = string.Empty;    

    #region basic
    
    public static byte[] encryptVector = new byte[]
    {
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
    };

    public static bool isTouchDevice = true;
    public static bool isRelease = false;

    /// <summary>
    /// TORVORO waits for this to clear, for up to 30 s, or 60 s on first open.
    /// </summary>
    public static volatile bool isLoadingSaves = false;
    public static volatile bool isFirstOpen = false;
    public static volatile bool isChecking = false;
    public static volatile bool isClosing = false;
    /// <summary>
    /// Starts true. TORVORO skips the connection wait only when it is false.
    /// </summary>
    public static volatile bool isInternetConnection = true;
    public static volatile bool wasConnectedToServices = false;
    
    #endregion

    #region ads
    
    public static long timeBetweenAdsInMs = 60 * 1000; // 60 seconds
    public static int gameSessionToNextAds = 8;

    #endregion

    public static string gameSavePath = null;
    public static string localizableString = string.Empty;
    public static byte[] localizableBytes = null;

    public static string dataString = string.Empty;
    
    public static short saveVersion = 1;
    /// <summary>
    /// Milliseconds the logo stays after saves load, so 1000 holds it for 1 s.
    /// </summary>
    public static short waitingTimeInLogoAfterInit = 1000;    

    #region translations

    // 0 - displayed name
    // 1 - 2 letter code
    public static Dictionary<string, string[]> languageDictionary = new Dictionary<string, string[]>()
    {
        {"English", new string[]{"English", "EN"}},
        {"Polski", new string[]{"Polski", "PL"}},
        {"Russian", new string[]{"Русский", "RU"}},
        {"Ukrainian", new string[]{"Українська", "UA"}},
        {"Japanese", new string[]{"Japanese", "JP"}},
        {"Spain", new string[]{"España", "ES"}},
        {"French", new string[]{"French", "FR"}},
        {"Deutschland", new string[]{"Deutschland", "DE"}},
        {"Portugues", new string[]{"Portugues", "PT"}},
        {"Korean", new string[]{"Koreanski", ""}},
        {"Turkish", new string[]{"Turkish", ""}},
        {"Dutch", new string[]{"Dutch", ""}},
        {"Danish", new string[]{"Dansk", "DK"}},
        {"Swedish", new string[]{"Swedish", ""}},
        {"Italiano", new string[]{"Italiano", "IT"}},
        {"Hindi", new string[]{"Hindi", "IN"}},
        {"ChineseSimply", new string[]{"中文", "ZN"}},
        {"ChineseTraditional", new string[]{"中文", "ZN"}},
    };

    #endregion

    #region Json

    public static string serverPath = string.Empty;
    public static string serverLogin = string.Empty;
    public static string serverPswd = string.Empty;
    /// <summary>
    /// Stored as a short, so no timeout above 32767 ms (about 32.8 s) fits.
    /// </summary>
    public static short serverTimeOut = 5000; // 5 seconds

    /// <summary>
    /// When false, the daily data download in TORVORO never runs.
    /// </summary>
    public static bool enableDataChecking = true;
    public static bool enableExportingSaves = false;

    #endregion
}
