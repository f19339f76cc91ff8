/*
 * Switches the buttons outside the base so that at most one is shown at a time: buttons[0] for
 * entering the base, buttons[1] for building it, and btnTeleport. Everything is hidden on Awake
 * and again on Start.
 */
using UnityEngine;

/**
 * Klasa odpowiedzialna za przełączanie przycisków ShopUI. Przyciski ShopUI to bty stojące na zewnątrz bazy:
 * wejście do bazy, budowa bazy oraz teleport.
 */
public class ShopButtonsScript : MonoBehaviour {
	public GameObject[] buttons;
	public GameObject btnTeleport;

	void Awake(){
		hide();
	}

	void Start(){
		hide();
	}
	
	public void showBuildBase(){
		btnTeleport.SetActive(false);
		buttons[0].SetActive(false);
		if(!buttons[1].activeSelf){
			buttons[1].SetActive(true);
		}
	}

	/// <summary>
	/// An already visible teleport button stays on whatever the argument is.
	/// </summary>
	public void showTeleport(bool showTeleport){
		buttons[0].SetActive(false);
		buttons[1].SetActive(false);
		if(!btnTeleport.activeSelf){
			btnTeleport.SetActive(showTeleport);
		}
	}

	public void showEnterBase(){
		btnTeleport.SetActive(false);
		buttons[1].SetActive(false);
		if(!buttons[0].activeSelf){
			buttons[0].SetActive(true);
		}
	}

	public void hide(){
		// Hiding also tells the player it is not inside the base, but only while an
		// InGameController exists.
		if(InGameController.get() != null){
			InGameController.getPlayer().updateIfIsInsideBase(false);
		}
		if(btnTeleport.activeSelf){
			btnTeleport.SetActive(false);
		}
		if(buttons[0].activeSelf){
			buttons[0].SetActive(false);
		}
		if(buttons[1].activeSelf){
			buttons[1].SetActive(false);
		}
	}
}
