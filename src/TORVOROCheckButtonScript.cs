/*
 * Switches between an enabled and a disabled sprite, keeping exactly one of the two visible.
 */
using UnityEngine;

public class TORVOROCheckButtonScript : MonoBehaviour {
	public UISprite btnEnable;
	public UISprite btnDisable;
	
	private bool btnState = true;

	/// <summary>
	/// btnState starts true, so the enabled sprite shows on wake.
	/// </summary>
	void Awake() {
		updateButtonState (btnState);
	}

	public void updateButtonState(bool state) {
		if (state == true) {
			btnEnable.gameObject.SetActive (true);
			btnDisable.gameObject.SetActive (false);
		} else {
			btnEnable.gameObject.SetActive (false);
			btnDisable.gameObject.SetActive (true);
		}
	}
} 
