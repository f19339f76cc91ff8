using UnityEngine;

public class TextGameScript : MonoBehaviour {
	private Animation fallAnimation;
	private UILabel lLabel;

	public void playAnimation(string text, Color color){
		gameObject.SetActive(true);//od razu włączamy obiekt który wyświetla tekst
		if (fallAnimation == null) {
			fallAnimation = GetComponent<Animation>();
		}
		if (lLabel == null) {
			lLabel = GetComponent<UILabel>();
		}
		lLabel.text = text;//ustawiamy text
		lLabel.color = color;//ustawiamy kolor
		fallAnimation.Play();//odpalamy animacje

	}

	/// <summary>
	/// Expects fallAnimation to be cached, so call playAnimation or stopAnimation first.
	/// </summary>
	public bool isPlaying(){
		return fallAnimation.isPlaying;
	}

	public void stopAnimation(){
		if (fallAnimation == null) {
			fallAnimation = GetComponent<Animation>();
		}
		if (lLabel == null) {
			lLabel = GetComponent<UILabel>();
		}
		fallAnimation.Stop();
		gameObject.SetActive(false);//wyłączamy obiekt wyświetlający tekst po zatrzymaniu animacji
	}

}
