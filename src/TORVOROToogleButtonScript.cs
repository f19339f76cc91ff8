/*
 * Toggles one setting from TORVORO.conf(): sound, music, vibration, or a custom value through the
 * virtual hooks. Awake registers changeButtonState as the UIButton click handler and reads the
 * current state. Each click flips the state and applies side effects such as stopping sounds or
 * starting the scene's music. It then switches the two child objects and saves the config.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TORVOROToogleButtonScript : MonoBehaviour {

	public TORVOROButtonToogleType buttonType = TORVOROButtonToogleType.soundButton;
	public GameObject btnEnable;
	public GameObject btnDisable;

	private bool btnState = true;

	void Awake () {
		UIButton btn = this.GetComponent<UIButton>();

		btn.onClick.Add (new EventDelegate (this, "changeButtonState")); 
		
		// Calls Start directly so the state is read during Awake; Unity still calls Start later,
		// which reads it again.
		Start();
	}

	void Start () {
		// Without a config the button keeps its default on state and no child object is switched.
		if (TORVORO.conf() == null) {
			return;
		}

		if (buttonType == TORVOROButtonToogleType.soundButton) {
			btnState = TORVORO.conf().isSound;
		} else if (buttonType == TORVOROButtonToogleType.musicButton) {
			btnState = TORVORO.conf().isMusic;
		} else if (buttonType == TORVOROButtonToogleType.vibrateButton) {
			btnState = TORVORO.conf().isVibrate;
		} else if (buttonType == TORVOROButtonToogleType.customButton) {
			btnState = getCustomState();
		}
		updateButtonState (btnState);
	}
	
	private void updateButtonState (bool state) {
		if (state) {
			// btnEnable may be null, while btnDisable is switched in both branches.
			if (btnEnable != null) {
				btnEnable.gameObject.SetActive(true);
			}
			btnDisable.gameObject.SetActive(false);
		} else {
			if (btnEnable != null) {
				btnEnable.gameObject.SetActive(false);
			}
			btnDisable.gameObject.SetActive(true);
		}
	}
	
	public void changeButtonState() {
		if (TORVORO.conf() == null) {
			return;
		}
		btnState = !btnState;

		if (buttonType == TORVOROButtonToogleType.soundButton) {

			TORVORO.conf().isSound = btnState;
			if (!btnState) {
				TORVOROSoundManager.sound().stopSounds();
			}
		} else if (buttonType == TORVOROButtonToogleType.musicButton) {

			TORVORO.conf().isMusic = btnState;

			if (btnState) {
				// Turning music on starts the track for the active scene's build index.
				TORVOROFactorySound.Instance().playMusic(SceneManager.GetActiveScene().buildIndex);
			} else {
				TORVOROSoundManager.sound().stopMusic();
			}
		} else if (buttonType == TORVOROButtonToogleType.vibrateButton) {

			TORVORO.conf().isVibrate = btnState;

		} else if (buttonType == TORVOROButtonToogleType.customButton) {

			updateCustomState(btnState);
		}

		updateButtonState (btnState);

		// Saved after every click, whichever setting changed.
		TORVORO.instance().saveConfig();
	}

	/** custom methods for override, if you want it doesnt let be a parent of this class
	 **/
	protected virtual bool getCustomState() {
		return false;
	}

	protected virtual void updateCustomState(bool newValue) {

	}
}
