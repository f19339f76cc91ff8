/*
 * Turns an on-screen arrow button into a held/not-held flag with a matching sprite. Press and
 * drag-in events set isPressed and show selectedArrow; release and drag-out events clear it and
 * show normalArrow.
 */
using UnityEngine;

public class ArrowMoveController : MonoBehaviour {

	public Sprite normalArrow;
	public Sprite selectedArrow;

	private UI2DSprite arrowRenderer;
	
	public volatile bool isPressed;
	
	// Use this for initialization
	void Awake () {
		arrowRenderer = GetComponent<UI2DSprite>();
		UIEventTrigger eventComponent =  GetComponent<UIEventTrigger>();
		
		eventComponent.onPress.Add(new EventDelegate(this, "onPressMove"));
		
		eventComponent.onDragStart.Add(new EventDelegate(this, "onPressMove"));
		eventComponent.onDragOver.Add(new EventDelegate(this, "onPressMove"));
		
		eventComponent.onRelease.Add(new EventDelegate(this, "onReleaseMove"));
		
		eventComponent.onDragEnd.Add(new EventDelegate(this, "onReleaseMove"));
		eventComponent.onDragOut.Add(new EventDelegate(this, "onReleaseMove"));
		
		// Every arrow starts released and showing its normal sprite.
		onReleaseMove();
	}

	public void onPressMove()
	{
		this.isPressed = true;

		if(this.arrowRenderer != null)
		   this.arrowRenderer.sprite2D = this.selectedArrow;
	}
	
	public void onReleaseMove()
	{		  
		this.isPressed = false;

		if(this.arrowRenderer != null)
			this.arrowRenderer.sprite2D = this.normalArrow;
	}

	/// <summary>
	/// Gives 1 while held and -1 otherwise. DiggerInputManager calls it only on a held arrow and
	/// applies the sign itself.
	/// </summary>
	public float isPressedValue()
	{
		if(!this.isPressed)
			return -1f;
		
		return 1;
	}


}
