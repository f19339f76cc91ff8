/*
 * Builds flag buttons lazily on the first onShow, one for each entry in
 * TORVOROLocalization.mLanguages. Each button is wired to langDelegate and looks up flag sprites
 * here. langDelegate must be set before that first onShow, because its current value is handed to
 * each button at creation.
 */
using UnityEngine;

public class TORVOROSmallLanguagePanelActions : TORVOROGuiPanelInterface {
	public Sprite[] flagSprites;
	public TORVOROButtonSmallLanguageScript oneButtonLang;
	public UIGrid gridLangs;

	[HideInInspector]
	public IChooseLanguageInterface langDelegate;

	private bool wasCreated = false;
	
	public override TORVOROGuiPanelInterface onShow() {
		createButtons ();
		
		return base.onShow ();
	}

	private void createButtons() {
		if (wasCreated || oneButtonLang == null)
			return;
		
		int size = 0;
		if (TORVOROLocalization.mLanguages != null) {
			size = TORVOROLocalization.mLanguages.Length;
		}

		for (int i = 0; i < size; i++) {
			GameObject langsButton = Instantiate (oneButtonLang.gameObject);
			langsButton.transform.SetParent( gridLangs.transform );
			TORVOROButtonSmallLanguageScript tmpScript = langsButton.GetComponent<TORVOROButtonSmallLanguageScript> ();
			// parentActions is set before createAsLang because the button looks its flag up
			// through it.
			tmpScript.parentActions = this;
			tmpScript.createAsLang ( langDelegate, TORVOROLocalization.mLanguages [i], i);
			langsButton.transform.localScale = new Vector3 (1, 1, 1);
			// wasCreated is set only inside the loop, so with no languages the build is attempted
			// again on every onShow.
			wasCreated = true;
			langsButton.SetActive( true );
		}
		
		gridLangs.sorting = UIGrid.Sorting.Alphabetic;
		gridLangs.enabled = true;
	}
	
	public Sprite findFlagForName(string nameAsEN) {
		for (int i = 0; i < flagSprites.Length; i++) {
			if (flagSprites[i].name.Equals("flag" + nameAsEN))
				return flagSprites [i];
		}
		// An unmatched name falls back to the first sprite; an empty flagSprites array throws
		// here.
		return flagSprites [0];
	}
} 
