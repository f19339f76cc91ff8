/*
 * Animates a UILabel number toward a target. updateValue moves the target and splits the gap into
 * needRefreshToEnd equal steps. LateUpdate adds one step per frame until the value reaches or
 * passes the target, then snaps to it. The label shows the value truncated to an int.
 */
using System;
using UnityEngine;


[RequireComponent (typeof(UILabel))]
public class TORVOROCounterLabel : MonoBehaviour {

	protected float toAdd;
	/** after this count of update loops, the value should be equal endValue
	 **/	
	public float needRefreshToEnd = 30;
	
	protected float oneTimeUpdate;

	protected bool isAdding = true;
	public float actualValue;

	protected UILabel labelNormal;

	protected float endValue;

	protected volatile bool canCount;

	void Awake () {

		labelNormal = GetComponent<UILabel>();
		labelNormal.text = string.Empty+actualValue;

		endValue = actualValue;
	}
	
	void LateUpdate () {
		if (!canCount) {
			return;
		}
		if (toAdd.Equals (0)) {
			return;
		}

		// A negative value snaps straight to the target.
		if (actualValue < 0) {
			clear();
			setNewValue();
			return;
		}

		if (isAdding) {
			// Compared by magnitude; once a step reaches or passes the target, clear sets the
			// value to the target exactly.
			if (Mathf.Abs(actualValue) >= Mathf.Abs(endValue)) {
				clear();
				setNewValue();
				return;
			}
		} else  {
			if (Mathf.Abs(actualValue) <= Mathf.Abs(endValue)) {
				clear();
				setNewValue();
				return;
			}
		}

		actualValue += oneTimeUpdate;
		setNewValue ();

	}

	public virtual void updateValue (float difference) {

		canCount = false;

		endValue += difference;
		if (endValue < 0) {
			endValue = 0;
		}

		if (endValue < actualValue) {
			isAdding = false;
			toAdd = (actualValue-endValue)*-1;
		} else  {
			isAdding = true;
			toAdd = endValue-actualValue;
		}

		// Example: actualValue 100 and difference 120 give toAdd 120 and steps of 4 over 30
		// frames; difference -300 clamps the target at 0, giving steps of about -3.33.
		oneTimeUpdate = toAdd/needRefreshToEnd;

		canCount = true;
	}
	
	void clear () {
		toAdd = 0;
		actualValue = endValue;
		oneTimeUpdate = 0;
	}

	public virtual void setNewValue () {
		labelNormal.text = string.Empty+(int)actualValue;
	}

	/** test function to add value
	 **/
	public void testAdding() {
		updateValue(120);
	}
	
	/** test function to remove value
	 **/	
	public void testRemoving() {
		updateValue(-300);
	}
}
