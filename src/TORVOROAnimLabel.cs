/*
 * Keeps a main UILabel plus a pool of hidden clones of prefabLabel that animate text. addTopText
 * hands the current main text to a free clone to animate away, then writes the new text into the
 * main label. showPopText animates the given text and leaves the main label alone. A clone hides
 * itself when its tween ends, which returns it to the pool; with no free clone, addTopText just
 * sets the text and showPopText shows nothing.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TORVOROAnimLabel : MonoBehaviour {
	public GameObject prefabLabel;
	private UILabel labelNormal;
	private ArrayList arrayWithLabelCpy;

	public short labelNumber = 5;

	// Use this for initialization
	void Awake () {
		labelNormal = GetComponent<UILabel> ();

		arrayWithLabelCpy = new ArrayList ();
		for (int i = 0; i < labelNumber; i++) {
			GameObject child = NGUITools.AddChild( this.gameObject, prefabLabel );
			UITweener tween = child.GetComponent<UITweener>();
			if (tween != null) {
				tween.AddOnFinished(delegate{
					child.SetActive(false);
				});
					
			}
			child.SetActive(false);
			arrayWithLabelCpy.Add(child);
		}

		DestroyImmediate ( prefabLabel );
	}

	private void playAnimationFor(GameObject childToShow, string textToShow) {
		if (childToShow == null) {
			return;
		}

		UITweener tween = childToShow.GetComponent<UITweener>();
		if (tween == null)
			return;

		UILabel label = childToShow.GetComponent<UILabel>();
		label.text = textToShow;

		// Rewinding before activation makes a reused clone start from the first frame, not from
		// where its last run ended.
		tween.ResetToBeginning();
		childToShow.SetActive(true);
		tween.PlayForward();
	}

	// get id new - last one if not, copy it from main label
	public void addTopText(string newText) {
		if (arrayWithLabelCpy == null) {
			labelNormal.text = newText;
			return;
		}
			
		GameObject childToShow = null;

		for (int i = 0; i < arrayWithLabelCpy.Count; i++) {
			GameObject child = (GameObject)arrayWithLabelCpy[i];
			if(child.activeSelf == false) {
				childToShow = child;
				break;
			}
		}

		if (childToShow == null) {
			labelNormal.text = newText;
			return;
		}

		// The clone gets the old text before the main label changes: with "10" shown,
		// addTopText("11") animates "10" away while "11" appears.
		playAnimationFor(childToShow, labelNormal.text);
		labelNormal.text = newText;
	}

	// Pop a new label into the stack
	public void showPopText(string newText) {
		if (arrayWithLabelCpy == null) {
			return;
		}

		GameObject childToShow = null;

		for (int i = 0; i < arrayWithLabelCpy.Count; i++) {
			GameObject child = (GameObject)arrayWithLabelCpy[i];
			if(child.activeSelf == false) {
				childToShow = child;
				break;
			}
		}

		if (childToShow == null) {
			return;
		}

		playAnimationFor(childToShow, newText);
	}


	// Update the main label
	public void updateText(string newText) {
		if (labelNormal == null) return;
		labelNormal.text = newText;
	}
} 
