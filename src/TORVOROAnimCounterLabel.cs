/*
 * Extends a counter label so each change of value also pops a floating "+ n" or "- n" text. Awake
 * fills a fixed pool with clones of prefabLabel. updateValue and updateToValue pass the change to
 * the base counter, then addTopText picks an inactive clone, sets its text and plays its tween. A
 * clone deactivates itself when its tween finishes, which returns it to the pool; when every clone
 * is active, the popup is dropped.
 */
using System.Collections;
using UnityEngine;

public class TORVOROAnimCounterLabel : TORVOROCounterLabel {
	public GameObject prefabLabel;
	private ArrayList arrayWithLabelCpy;
	
	public short labelNumber = 5;
	// Use this for initialization
	void Awake () {
		labelNormal = GetComponent<UILabel> ();
		
		setNewValue ();
		// Seeding endValue from actualValue gives updateToValue its first reference point for
		// measuring a difference.
		endValue = actualValue;
		
		arrayWithLabelCpy = new ArrayList ();
		// labelNumber is the pool size and so caps the popups on screen at once: with 5, a sixth
		// change while five still play shows no popup.
		for (int i = 0; i < labelNumber; i++) {
			GameObject child = NGUITools.AddChild( this.gameObject, prefabLabel );
			UITweener tween = child.GetComponent<UITweener>();
			if (tween != null) {
				// Each closure captures its own child, so a finished tween hides exactly the clone
				// it belongs to.
				tween.AddOnFinished(delegate{
					child.SetActive(false);
				});
					
			}
			child.SetActive(false);
			arrayWithLabelCpy.Add(child);
		}
		
		// After cloning, the prefab is destroyed, leaving the pool built here as the only source
		// of popup objects.
		DestroyImmediate ( prefabLabel );
	}
	
	private void playAnimationFor(GameObject childToShow, string newText) {
		if (childToShow == null) {
			return;
		}
		
		// Only clones carrying a UIPlayTween are shown; any other clone stays inactive and the
		// text does not appear.
		UIPlayTween tween = childToShow.GetComponent<UIPlayTween>();
		if (tween == null)
			return;
		
		UILabel label = childToShow.GetComponent<UILabel>();
		label.text = newText;
		childToShow.SetActive(true);
		tween.Play(true);
	}
	
	override public void updateValue(float difference) {
		base.updateValue (difference);

		// The cast truncates, so 2.7 shows "+ 2"; zero takes the else branch and shows "- 0".
		if (difference > 0) {
			addTopText ("+ " + ((int) difference));
		} else {
			// The sign is dropped from the number, so -5 shows as "- 5".
			addTopText ("- " + ((int) -difference));
		}
	}
	
	// update from actualValue to toValue with blink animation
	public void updateToValue(float toValue) {
		// The difference is the target minus endValue. Going from 100 to 150 gives 50, so the
		// label shows "+ 50". Equal values show nothing.
		float difference = toValue - endValue;
		base.updateValue (difference);
		
		if (difference > 0) {
			addTopText ("+ " + ((int) difference));
		} else if (difference < 0) {
			addTopText ("- " + ((int) -difference));
		}
	}
		
	public void addTopText(string newText) {
		if (arrayWithLabelCpy == null)
			return;
		
		GameObject childToShow = null;
		
		// The scan returns the earliest inactive clone in creation order.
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

	public void addTopText(string newText, bool withAnimation) {
		if (withAnimation == false) {
			// Without animation the text is read as the new absolute value, so "250" sets endValue
			// to 250; float.Parse throws on text such as "+ 5".
			endValue =  float.Parse(newText);
			labelNormal.text = newText;
			setNewValue();
		} else {
			addTopText (newText);
		}
	}

	public void test2Adding() {
		updateValue (120);
	}
} 
