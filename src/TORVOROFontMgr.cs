using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Manager TORVORO font.
/// </summary>
public class TORVOROFontMgr: MonoBehaviour {
    /// <summary>
    /// The names of the languages for fonts.
    /// </summary>
    public string[] languageNames;
    /// <summary>
    /// The fonts. (must be for each language name)
    /// </summary>
    public UIFont[] fontForNames;
    /// <summary>
    /// Default font file.
    /// </summary>
    public UIFont	defaultFont;

    /// <summary>
    /// have all UILabels , NGUI text labels , to chek for change font
    /// </summary>
    private ArrayList listOfLabels     = new ArrayList();
    /// <summary>
    /// font id name ( equals language ) 
    /// </summary>
    private string fontID              = "English";
    private Dictionary<string, UIFont> gameFontList  = new Dictionary<string, UIFont>   ();
    // static instance : Singletone
    protected static  TORVOROFontMgr instance = null;

    public       void addLabel(UILabel label) {
        if(listOfLabels == null) {
            // init font list
            listOfLabels 				        = new ArrayList ();
        }

        listOfLabels.Add(label);

        // A label gets the current font at once only when the config exists; otherwise it keeps
        // its own until the next refresh.
        if(TORVORO.conf() != null && fontID != null) {
            label.bitmapFont = getDefaultFont();
        }
    }
    
    public UIFont getDefaultFont() {
        if(gameFontList.ContainsKey(fontID))
            return gameFontList[fontID];

        return defaultFont;
    }

    protected string getDefId()    {
        // A missing language is written back into the config as English, so later reads see the
        // same value.
        if(TORVORO.conf().language == null) {
            TORVORO.conf().language = "English";
            return "English";
        }
        else return TORVORO.conf().language;
    }

    /// <summary>
    /// Notify that we have changed the font.
    /// Use this instead "notifyRefreshFont" if you want
    /// to force refresh also in the case the the language isn't changed.
    /// </summary>
    public void forceNotifyRefreshFont() {
        // The new id is stored before the font is looked up, because getDefaultFont reads fontID.
        fontID       		= getDefId     ();
        UIFont 		font    = getDefaultFont();

        // list have been updated , start to notify refresh !
        for(int i = 0 ; i < listOfLabels.Count ; i++) {
            try {
                UILabel      gameLabel  = (UILabel    )listOfLabels[i];
                if(gameLabel != null && 
                   gameLabel.gameObject != null) {
						TORVOROFont fontScript = gameLabel.gameObject.GetComponent<TORVOROFont>();
						if(fontScript != null){
							fontScript.setNeedRefresh();
							fontScript.refreshText();
						}
                }
                // A null entry throws here, and the empty catch skips it, so one bad label never
                // stops the rest.
                gameLabel.bitmapFont = font;
            } catch {}
        }
    }

    /// <summary>
    /// Notifies the refresh font.
    /// </summary>
    public void notifyRefreshFont() {
        string newfontid = getDefId();
        if(newfontid == fontID) return;

        forceNotifyRefreshFont();
        fontID = newfontid;
    }


    void Awake () {
        if (instance == null)	{
            instance = this;
            TORVOROBaseAbstract.d("====== Creating " + GetType().Name + " instance =====");
        }
        else if (instance != this) {
            // A second manager removes its own GameObject and returns before touching any field.
            Destroy(gameObject);
            return;
        }

        gameFontList   = new Dictionary<string, UIFont>   ();
        // Names and fonts are paired by index: fontForNames needs at least as many entries, and a
        // duplicate name makes Add throw.
        for(int i = 0 ; i < languageNames.Length ; i ++)
            gameFontList.Add(languageNames[i], fontForNames[i]);

        // Labels added before Awake on this object are dropped here.
        listOfLabels          	= new ArrayList ();
        DontDestroyOnLoad	   (gameObject);
    }

    /// <summary>
    /// get the fonts manager instance.
    /// </summary>
    /// <returns>The font manager.</returns>
    public static TORVOROFontMgr mgr() {
        return instance;
    }

    /// <summary>
    /// Clears the fonts.
    /// </summary>
    public void clearFonts() {
        if(listOfLabels != null) listOfLabels.Clear();
        listOfLabels = new ArrayList();
    }
}
