/*
 * Language picker dialog that is destroyed when hidden and closes itself as soon as a new language
 * is chosen.
 */
using UnityEngine;

public class LanguageDialog : TORVOROLanguagePanel {
	public static LanguageDialog showLanguageDialog() {
		LanguageDialog toReturn = TORVORODialog.CreateViewAsDialog<LanguageDialog>("Prefab/Dialogs/DialogLanguages");
		toReturn.destroyOnHide = true;
		toReturn.onShow();
		return toReturn;
	}

	protected override void onChoosedNewLanguage() {
		onClickClose();
	}
}
