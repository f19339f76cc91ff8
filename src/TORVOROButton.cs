/*
 * Adds press, hover and selection feedback to an NGUI button. Awake caches the UIButton, its
 * collider and the sprite or label on the first child. It applies the configured colors, registers
 * listeners that recolor that child, then calls the onAwake hook for subclasses. Start records the
 * resting scale once; the press, hover and select handlers tween the transform toward a scaled
 * copy of it, and OnDisable snaps a running scale tween back. disableBtn and enableBtn switch the
 * visual state and the collider together, so a disabled button also stops receiving input through
 * its collider.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class TORVOROButton : MonoBehaviour
{
	[HideInInspector]
	public Transform tweenTarget;
	
	protected UISprite icoButton;
	protected UILabel txtButton;

	protected Vector3 mScale;
	protected bool mStarted;

	protected UIButton btnAction;

	protected BoxCollider boxColider;

	public bool enableAutoSound = true;
	public bool enableAutoColor = true;
	public bool forceClearButtonColors = false;

	public bool enableAutoBckColor = true;

	public Color normalTextColor = Color.white;

	public Color selectedTextColor = Color.gray;

	public Color normalBckColor = Color.white;

	public Color selectedBckColor = Color.gray;

	//! Hover scale
	protected Vector3 hover = new Vector3(1.02f, 1.02f, 1.02f);
	//! Pressed scale
	protected Vector3 pressed = new Vector3(0.95f, 0.95f, 0.95f);
	//! tween duration
	protected float duration = 0.02f;

	public void disableBtn() {
		if (btnAction != null)
			btnAction.SetState (UIButtonColor.State.Disabled, true);
		if (boxColider != null)
			boxColider.enabled = false;
	}

	public void enableBtn() {
		if (btnAction != null)
			btnAction.SetState (UIButtonColor.State.Normal, true);
		if (boxColider != null)
			boxColider.enabled = true;
	}

	// Use this for initialization
	void Awake () {
		// GetChild(0) throws on a childless button. Everything after it in the try is then
		// skipped, including the child colors and all three listener registrations.
		try {
			btnAction = GetComponent<UIButton>();
			boxColider = GetComponent<BoxCollider>();

			tweenTarget = gameObject.transform;
			
			Transform childTxtIco = gameObject.transform.GetChild(0);
			if (childTxtIco != null) {
				icoButton = childTxtIco.gameObject.GetComponent<UISprite>();
				if (icoButton != null) {
					icoButton.color = normalTextColor;
				}
				txtButton = childTxtIco.gameObject.GetComponent<UILabel> ();
				if (txtButton != null)
					txtButton.color = normalTextColor;

				// onPress and onSelect share onSelectIco, so pressing tints the child with
				// selectedTextColor and releasing restores normalTextColor.
				UIEventListener.Get(gameObject).onSelect = onSelectIco;
				UIEventListener.Get(gameObject).onPress = onSelectIco;
				UIEventListener.Get(gameObject).onClick = onClickIco;
			}

		} catch (Exception) {
			// No problem, if there is no child
			// no <UISprite> component, must not assign a new one
		}

		// forceClearButtonColors is applied afterwards, so when both flags are set the white
		// colors win.
		if (enableAutoBckColor) {
			btnAction.defaultColor = normalBckColor;
			btnAction.pressed = selectedBckColor;
			btnAction.hover = Color.white;
		}

		if (forceClearButtonColors) {
			btnAction.defaultColor = Color.white;
			btnAction.pressed = Color.white;
			btnAction.hover = Color.white;
		}

		onAwake ();
	}
	virtual protected void onAwake() {}

	// Use this for initialization
	void Start ()
	{
		// OnPress or OnHover may arrive before Start and call it themselves. Whichever runs first
		// captures the scale, and later calls leave mScale unchanged.
		if (!mStarted) {
			mStarted = true;
			if (tweenTarget == null) tweenTarget = transform;
			mScale = tweenTarget.localScale;
		}
	}
	
	/// <summary>
	/// Re-enabling tweens to hover size if the pointer is already over the object, and otherwise
	/// back to mScale.
	/// </summary>
	void OnEnable () { if (mStarted) OnHover(UICamera.IsHighlighted(gameObject)); }

	void OnDisable ()
	{
		if (mStarted && tweenTarget != null)
		{
			TweenScale ts = tweenTarget.GetComponent<TweenScale>();

			if (ts != null)
			{
				// Writing value directly puts the target at rest scale without waiting for the
				// tween, so a button hidden mid-press does not reappear shrunk.
				ts.value = mScale;
				ts.enabled = false;
			}
		}
	}

	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if (!mStarted) Start();
			
			// With mScale (1,1,1), a press targets 0.95, a release while still highlighted targets
			// 1.02, and a release elsewhere targets 1.
			TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) :
			                 (UICamera.IsHighlighted(gameObject) ? Vector3.Scale(mScale, hover) : mScale)).method = UITweener.Method.EaseInOut;

			if (!enableAutoSound) return;

			// The click sound plays on press down only, not on release, and only when the sound
			// factory instance exists.
			if (isPressed == true && TORVOROFactorySound.Instance() != null) {
				TORVOROFactorySound.Instance().playClickButton();
			}
		}
	}

	void OnHover (bool isOver)
	{
		if (enabled)
		{
			if (!mStarted) Start();
			TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale(mScale, hover) : mScale).method = UITweener.Method.EaseInOut;
		}
	}


	void OnSelect (bool isSelected)
	{
		if (enabled)
		{
			// Losing selection always clears the hover effect. Gaining selection enlarges the
			// button only under controller navigation.
			if (!isSelected || (UICamera.currentScheme == UICamera.ControlScheme.Controller)) OnHover(isSelected);
		}
	}

	void onSelectIco(GameObject go, bool state) {
		if (!enableAutoColor) return;

		if (icoButton != null) {
			if (state == true) {
				icoButton.color = selectedTextColor;
			} else {
				icoButton.color = normalTextColor;
			}
		}

		if (txtButton != null) {
			if (state == true) {
				txtButton.color = selectedTextColor;
			} else {
				txtButton.color = normalTextColor;
			}
		}
	}

	/// <summary>
	/// A click resets the child to normalTextColor, clearing any tint left by press or select.
	/// </summary>
	void onClickIco(GameObject go) {
		if (!enableAutoColor) return;

		if (icoButton != null) {
			icoButton.color = normalTextColor;
		}

		if (txtButton != null) {
			txtButton.color = normalTextColor;
		}
	}
}
