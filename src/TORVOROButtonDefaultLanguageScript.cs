/*
 * Shows the flag and name of the currently configured language and rechecks it through
 * customUpdate. initButton redraws only when the language differs from prevStr, so unchanged
 * checks cost one comparison.
 */
using UnityEngine;

public class TORVOROButtonDefaultLanguageScript : TORVOROCustomTimeRefreshScript {

	public UI2DSprite icoFlag;
	public UILabel tvText;
	public Sprite[] flagSprites;

	private string prevStr = null;

	void Awake() {
		updateNumberPerSecond = 4f;
		initButton ();
	}

	override public void customUpdate() {
		if ( isActiveAndEnabled == false )
			return;

		initButton ();
	}

	protected void initButton() {
		if (TORVORO.conf () == null)
			return;

		if (prevStr == TORVORO.conf ().language)
			return;

		// In a languageDictionary value, entry 0 is the displayed text and entry 1 is the name
		// used to pick the flag sprite.
		if (tvText != null &&  TORVOROConst.languageDictionary.ContainsKey ( TORVORO.conf ().language )) {
			tvText.text = TORVOROConst.languageDictionary [ TORVORO.conf ().language ] [0];
		}

		onSetFlag ();
		// prevStr is stored only after drawing; a null conf() returns earlier and leaves it
		// unchanged, so the next refresh tries again.
		prevStr = TORVORO.conf ().language;
	}

	private void onSetFlag() {
		try {
			if (TORVOROConst.languageDictionary.ContainsKey ( TORVORO.conf ().language )) {
				icoFlag.sprite2D = findFlagForName (TORVOROConst.languageDictionary [ TORVORO.conf ().language ] [1] );
			} else {
				icoFlag.sprite2D = null;
			}
		} catch (System.Exception e) {
			TORVOROBaseAbstract.exc ( e );
		}
		
	}

	/// <summary>
	/// A sprite matches when its name is "flag" followed by the given name; an unmatched name falls
	/// back to the first sprite.
	/// </summary>
	private Sprite findFlagForName(string nameAsEN) {
		for (int i = 0; i < flagSprites.Length; i++) {
			if (flagSprites[i].name.Equals("flag" + nameAsEN))
				return flagSprites [i];
		}
		return flagSprites [0];
	}
} 
