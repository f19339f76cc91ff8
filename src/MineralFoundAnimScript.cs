/*
 * Shows a found mineral's sprite flying to a point 45 units right of the target transform at y
 * 170, while the mineral and backpack animations play. Stopping resets the tween, disables both
 * animation components and hides the object.
 */
using UnityEngine;
using System;

public class MineralFoundAnimScript : MonoBehaviour {
	public Transform toMineralAnimPos;
	public TweenPosition mineralPositionAnim;
	public Animation backpackAnimation;
	public Animation mineralAnimation;
	public UI2DSprite mineralSprite;
	
	public void playAnimationMineral(long foundMineralID){
		gameObject.SetActive(true);
		mineralSprite.sprite2D = FactoryWorldEarthSprite.factory().getMineral((int)foundMineralID);
		mineralPositionAnim.to = new Vector3(toMineralAnimPos.localPosition.x + 45 , 170, 0);
		mineralPositionAnim.enabled = true;
		mineralAnimation.wrapMode = WrapMode.Once;
		mineralAnimation.enabled = true;
		mineralPositionAnim.ResetToBeginning();
		mineralPositionAnim.PlayForward();
		mineralAnimation.Play();
		backpackAnimation.Play();
	}

	public void stopAnimationMineral(){
		// Unity's overloaded equality makes this true after the component has been destroyed.
		if (this == null)
			return;
		try{
			backpackAnimation.Stop();
			mineralAnimation.Stop();
			mineralPositionAnim.ResetToBeginning();
			mineralAnimation.enabled = false;
			mineralPositionAnim.enabled = false;
			gameObject.SetActive(false);	
		}catch (Exception){
		}

	}
}
