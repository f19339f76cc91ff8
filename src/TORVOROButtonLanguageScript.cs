/*
 * A button in the full language list. createAsLang stores its language, list position, chooser
 * delegate and owning panel, then initButton shows the name and flag and hooks the click. A click
 * writes the language into the configuration and tells the delegate that a choice was made.
 */
using UnityEngine;

public class TORVOROButtonLanguageScript : TORVOROButtonBaseScript {
	public UI2DSprite icoFlag;
	public UILabel tvText;

	[HideInInspector]
	public string languageID = "English";

	private IChooseLanguageInterface delLang;
	private TORVOROLanguagePanel parentLang;

	protected override void initButton() {
		if (tvText != null && TORVOROConst.languageDictionary.ContainsKey (languageID)) {
			tvText.text = TORVOROConst.languageDictionary [ languageID ] [0];
		}

		onSetFlag (languageID);
		UIButton button = GetComponent<UIButton>();
		if (button != null) {
			EventDelegate.Add(button.onClick, this.onChangeLanguage);
		}
	}
	
	public void createAsLang(string langId, int position, IChooseLanguageInterface delegateLang, TORVOROLanguagePanel notifyParent) {
		this.languageID = langId;
		this.delLang = delegateLang;
		this.btnID = position;
		// parentLang is set before initButton because onSetFlag looks the flag up through it;
		// without it the lookup throws, and the catch in onSetFlag handles it.
		this.parentLang = notifyParent;
		initButton ();
	}
	
	private void onSetFlag(string langID) {
		try {
			if (TORVOROConst.languageDictionary.ContainsKey ( languageID )) {
				// Entry 1 of the dictionary value is the name the panel matches against its sprite
				// names.
				icoFlag.sprite2D = parentLang.findFlagForName (TORVOROConst.languageDictionary [ languageID ] [1] );
			} else {
				icoFlag.sprite2D = null;
			}
		} catch (System.Exception e) {
			TORVOROBaseAbstract.exc ( e );
		}
	}

	public void onChangeLanguage() {
		TORVORO.conf ().updateLanguage (languageID);
		if (delLang != null)
			delLang.onChoosedLanguage ();
	}
} 
