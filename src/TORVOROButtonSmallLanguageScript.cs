/*
 * A flag-only language button. createAsLang sets its flag from the parent panel's sprites and
 * wires the click, which updates the configured language and notifies the delegate.
 */
using UnityEngine;

public class TORVOROButtonSmallLanguageScript : MonoBehaviour {
	public UI2DSprite spriteFlag;
	
	private string languageID = "English";
	
	private IChooseLanguageInterface delLang;
	
	public TORVOROSmallLanguagePanelActions parentActions;

	/// <summary>
	/// parentActions must be assigned before this call, because the flag lookup goes through it.
	/// </summary>
	public void createAsLang(IChooseLanguageInterface delegateLang, string langId, int posID) {
		TORVOROBaseAbstract.d ( "LANGUAGE: " + langId + " pos " + posID );
		this.languageID = langId;
		this.delLang = delegateLang;

		if (TORVOROConst.languageDictionary.ContainsKey( languageID )) {
			spriteFlag.sprite2D = parentActions.findFlagForName (TORVOROConst.languageDictionary [ languageID ] [1] );
		} else {
			spriteFlag.sprite2D = null;
		}
		
		UIButton button = GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, this.onChangeLanguage);
	}

	public void onChangeLanguage() {
		TORVORO.conf ().updateLanguage (languageID);
		if (delLang != null)
			delLang.onChoosedLanguage ();
	}
} 
