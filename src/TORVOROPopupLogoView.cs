/*
 * A logo screen that copies TORVOROConst.TORVOROStatus into a label every frame. On first launch
 * with more than one language it opens the small language panel after a delay. The caller's
 * DelegateOnDialogClicked is stored and invoked with index 0 and DialogOK, either after a language
 * is chosen or, when no choice is offered, shortly after showing. onDismissLogo fades the logo
 * out, destroys it and clears offSoundOnStart.
 */
using UnityEngine;

public class TORVOROPopupLogoView : MonoBehaviour, IChooseLanguageInterface {
	public UILabel tvState;
	public TORVOROSmallLanguagePanelActions mLangPanel;

	DelegateOnDialogClicked onChoosedDel;

	// Use this for initialization
	void Awake () {
		updateStatus ();
		
		if ( mLangPanel != null ) {
			mLangPanel.onHide();
		}
	}
	
	// Update is called once per frame
	void Update () {
		updateStatus ();
	}

	public void onShowWithDelegate(bool isFirstOpen, DelegateOnDialogClicked onChoosedLanguage) {
		this.onChoosedDel = onChoosedLanguage;
		if (isFirstOpen == true) {

			int size = 0;
			if (TORVOROLocalization.mLanguages != null) {
				size = TORVOROLocalization.mLanguages.Length;
			}

			// Show Dialog, if more than one language is available
			if (size > 1) {
				TORVOROThread.onPostStart( TORVORO.instance(), 1000, delegate() {
					if ( mLangPanel != null ) {
						// Registering this view as delegate routes the button click back to
						// onChoosedLanguage below, which fires the stored callback and hides the
						// panel.
						mLangPanel.langDelegate = this;
						mLangPanel.onShow();
					}
				} );
				
				return;
			}

		}

		// Otherwise directly start the game
		TORVOROThread.onPostStart( this, 50, delegate() {
			// trigger delegate	
			onChoosedLanguage( 0, TORVORODialogButtonType.DialogOK );
		} );
	}

	private void updateStatus() {
		if (tvState == null)
			return;

		if (TORVOROConst.TORVOROStatus == null)
			tvState.text = string.Empty;
		else
			tvState.text = TORVOROConst.TORVOROStatus;
	}

	void IChooseLanguageInterface.onChoosedLanguage() {
		// onChoosedDel is set only by onShowWithDelegate, so that call must come before a language
		// is chosen.
		onChoosedDel (0, TORVORODialogButtonType.DialogOK);
		
		if ( mLangPanel != null ) {
			mLangPanel.onHide();
		}
	}
	
	public void onDismissLogo() {
		// Alpha tweens to 0 right away, while destroying the object is posted as a separate
		// deferred step.
		TweenAlpha tweenAlpha = TweenAlpha.Begin(gameObject, 1f, 0f, 0f);
		tweenAlpha.method = UITweener.Method.EaseOut;

		TORVOROThread.onPostStart (this, 500, delegate {
			gameObject.SetActive (false);
			DestroyImmediate ( gameObject );
		});

		if (TORVOROSoundManager.sound () != null)
			TORVOROSoundManager.sound ().offSoundOnStart = false;
	}
} 
