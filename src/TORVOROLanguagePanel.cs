/*
 * Fills a UIGrid with copies of a language button template. Each copy gets its language and index,
 * and this panel serves as both its chooser delegate and its flag source. The grid then sorts them
 * alphabetically. A chosen language reaches the virtual onChoosedNewLanguage hook for subclasses.
 */
using UnityEngine;

/// <summary>
/// Builds one language button per entry in TORVOROLocalization.mLanguages when the panel wakes.
/// </summary>
public class TORVOROLanguagePanel : TORVOROGuiPanelInterface, IChooseLanguageInterface {
	public TORVOROButtonLanguageScript oneButtonLang;

	public UIGrid gridLangs;
	public Sprite[] flagSprites;

	void Awake() {
		createButtons ();
	}

	public Sprite findFlagForName(string nameAsEN) {
		for (int i = 0; i < flagSprites.Length; i++) {
			if (flagSprites[i].name.Equals("flag" + nameAsEN))
				return flagSprites [i];
		}
		// A name with no matching sprite falls back to the first flag; an empty flagSprites array
		// throws here.
		return flagSprites [0];
	}

	public Sprite getFlagFor(int pos) {
		return flagSprites [pos];
	}

	private void createButtons() {
		if (oneButtonLang == null)
			return;

		int size = 0;
		if (TORVOROLocalization.mLanguages != null) {
			size = TORVOROLocalization.mLanguages.Length;
		}

		for (int i = 0; i < size; i++) {
			GameObject langsButton = Instantiate (oneButtonLang.gameObject);
			langsButton.transform.SetParent( gridLangs.transform );
			// A failing copy is logged and stays in the grid, and the loop goes on with the next
			// language.
			try {
			TORVOROButtonLanguageScript tmpScript = langsButton.GetComponent<TORVOROButtonLanguageScript> ();
			tmpScript.createAsLang ( TORVOROLocalization.mLanguages[i], i, this, this );
			} catch(System.Exception ex) {
				Debug.LogException( ex );
			}
			langsButton.transform.localScale = new Vector3 (1,1,1);
		}

		gridLangs.sorting = UIGrid.Sorting.Alphabetic;
		gridLangs.enabled = true;
	}

	/// <summary>
	/// The explicit interface member forwards to a protected virtual, so subclasses react to a
	/// choice without implementing the interface.
	/// </summary>
	void IChooseLanguageInterface.onChoosedLanguage() {
		this.onChoosedNewLanguage();
	}

	virtual protected void onChoosedNewLanguage() {
	}
} 
