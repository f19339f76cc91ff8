/*
 * Holds shared static settings in a ZalveTixSettings subclass: a story-skip value, named colors, a
 * save file name list and default task records; its awake hook adds no behaviour.
 */
using UnityEngine;

public class DefaultValues : ZalveTixSettings {
    public static int SKIP_STORY = 0;
    public static Color RED_DARK = new Color(0.6796875f, 0.11328125f, 0.11328125f);
    public static Color CREAM = new Color(0.99609375f, 0.97265625f, 0.7421875f);
    public static Color BROWN = new Color(0.3359375f, 0.15625f, 0.02734375f);
    public static Color BLUE = new Color(0f, 0.796875f, 1.0f);
    public static Color ORANGE = new Color(1f, 0.578125f, 0.16015625f);

    public static string[] fileNames = { "gameConfigSave" };
    /// <summary>
    /// Each entry joins seven integers with pipe separators, so the first becomes "1|1|1|1|1|1|12";
    /// only the last field differs between entries.
    /// </summary>
    public static string[] defaultTasks = {
        "" + (1) +
        "|" + (1) +
        "|" + (1) +
        "|" + (1) +
        "|" + (1) +
        "|" + (1) +
        "|" + (12),

       "" + (1) +
       "|" + (1) +
       "|" + (1) +
       "|" + (1) +
       "|" + (1) +
       "|" + (1) +
       "|" + (85),

       "" + (1) +
      "|" + (1) +
      "|" + (1) +
      "|" + (1) +
      "|" + (1) +
      "|" + (1) +
      "|" + (45),

       "" + (1) +
      "|" + (1) +
      "|" + (1) +
      "|" + (1) +
      "|" + (1) +
      "|" + (1) +
      "|" + (12),
    };

    override protected void onAwake()
    {
    }
}
