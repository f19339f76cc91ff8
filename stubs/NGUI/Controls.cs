// Stand-in for NGUI's controls (UIButtonColor, UIButton, UIProgressBar, UIInput, UIEventListener, UIEventTrigger): they keep their state, and a click runs what was added.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color pressed = Color.gray;
	public State state;

	/// <summary>
	/// Only records the state, while NGUI's UIButtonColor also tweens the widget to that state's
	/// colour, at once when instant is true.
	/// </summary>
	public void SetState(State value, bool instant)
	{
		state = value;
	}
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>
	/// NGUI also sets UIButton.current while the click delegates run; this stub does not.
	/// </summary>
	void OnClick()
	{
		if (enabled) {
			EventDelegate.Execute(onClick);
		}
	}
}

public class UIProgressBar : MonoBehaviour
{
	public float value = 1f;
}

public class UIInput : MonoBehaviour
{
	public string value = "";
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public BoolDelegate onSelect;

	void OnClick()
	{
		if (onClick != null) {
			onClick(gameObject);
		}
	}

	void OnPress(bool isPressed)
	{
		if (onPress != null) {
			onPress(gameObject, isPressed);
		}
	}

	void OnSelect(bool selected)
	{
		if (onSelect != null) {
			onSelect(gameObject, selected);
		}
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onDragStart = new List<EventDelegate>();
	public List<EventDelegate> onDragOver = new List<EventDelegate>();
	public List<EventDelegate> onDragOut = new List<EventDelegate>();
	public List<EventDelegate> onDragEnd = new List<EventDelegate>();

	void OnPress(bool pressed)
	{
		EventDelegate.Execute(pressed ? onPress : onRelease);
	}
}
