/*
 * Combines four ArrowMoveController buttons into two axis values in the range -1..1, reached
 * through a static instance set in Awake. Hiding the arrows also releases them, so no direction
 * stays held while they are off screen.
 */
using UnityEngine;

public class DiggerInputManager : MonoBehaviour {

	/// <summary>
	/// Holds the last instance whose Awake ran; input() returns null before any Awake.
	/// </summary>
	private static DiggerInputManager _input;
	
	public ArrowMoveController leftArrow;
	public ArrowMoveController rightArrow;
	
	public ArrowMoveController topArrow;
	public ArrowMoveController bottomArrow;
	
	void Awake()
	{
		_input = this;

		this.reset();
	}
	
	public void setVisibility(bool areVisible)
	{
		this.setActiveArrows(areVisible);

		if(!areVisible)
			this.reset();
	}

	/// <summary>
	/// Reads only the left arrow, since setActiveArrows switches all four together.
	/// </summary>
	public bool areActive()
	{
		return this.leftArrow.gameObject.activeSelf;
	}

	public void reset()
	{
		this.resetArrows();
	}

	public float getXAxis()
	{
		return this.getValue(this.rightArrow, this.leftArrow);
	}
	
	public float getYAxis()
	{
		return this.getValue(this.topArrow, this.bottomArrow);		
	}

	/// <summary>
	/// Opposite arrows held together cancel to 0. Otherwise right and top give +1, and left and
	/// bottom give -1 by negating isPressedValue.
	/// </summary>
	private float getValue(ArrowMoveController addMove, ArrowMoveController subMove)
	{
		if(addMove.isPressed && subMove.isPressed)
		{
			return 0;
		}
		else if(addMove.isPressed)
		   	return addMove.isPressedValue();
		else if(subMove.isPressed)
			return -subMove.isPressedValue();
			
		return 0;
	}

	private void setActiveArrows(bool areActive)
	{
		this.leftArrow.gameObject.SetActive(areActive);
		this.rightArrow.gameObject.SetActive(areActive);
		
		this.topArrow.gameObject.SetActive(areActive);
		this.bottomArrow.gameObject.SetActive(areActive);
	}
	
	private void resetArrows()
	{
		this.leftArrow.onReleaseMove();
		this.rightArrow.onReleaseMove();

		this.topArrow.onReleaseMove();
		this.bottomArrow.onReleaseMove();
	}

	public static DiggerInputManager input()
	{
		return _input;
    }
}
