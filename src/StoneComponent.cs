/*
 * A plain stone that stays hidden until it shakes and then falls through the base class timers.
 * createFalling draws a number from 0 to 100, and finishAction decides with it whether the old
 * cell refills with stone or becomes ground only. In both cases the cell below receives the
 * stone's type.
 */
using UnityEngine;

public class StoneComponent : BaseTimerComponent {

	protected override void createFirst() {
		mainParent.getStoneCollider().enabled = false;
		mainParent.stone.SetActive(false);
		parentField.getMainField().sprite = FactoryWorldEarthSprite.factory().getGround(1);
	}

	protected override void createShaking() {
		parentField.getMainField().sprite = FactoryWorldEarthSprite.factory().getGround(1);
		mainParent.stone.SetActive(true);
		mainParent.getStoneCollider().enabled = false;
		
		mAnim.enabled = true;
		mAnim.Play("Shake", 0, 0);
	}

	protected override int createFalling() {
		mainParent.stone.SetActive(true);
		mainParent.getStoneCollider().enabled = true;
		// With an int Random.Range, 101 is excluded; 60 of the 101 possible values exceed 40.
		int rand = Random.Range(0, 101);
		if(rand > 40) {
			parentField.getMainField().sprite = FactoryWorldEarthSprite.factory().getGround(1);
		} else {
			parentField.getMainField().sprite = FactoryWorldEarthSprite.factory().getGround(2);
		}

		mAnim.enabled = true;
		mAnim.Play("FallDown", 0, 0);
		FactorySound.factory().playStoneFalling();
		return rand;
	}
	
	protected override void finishAction(int value) {
		bool isEmpty = GameWorldHelper.isEmptyForStones(this.getFieldX(), this.getFieldY() - 2);
		if(!isEmpty) {
			// The camera shakes only when the landing cell has something under it.
			InGameController.get().shakeCameraFor(0.05f, gameObject.transform.position);
		}

		// The fast fall always passes 100 and so always takes this branch, which puts the stone
		// type back in the old cell and resets it.
		if(value > 40) {
			GameWorldHelper.updateWorld(this.activeMinType, this.getFieldX(), this.getFieldY());
			this.onCreateAs(this.activeMinType, null);
		} else {
			GameWorldHelper.updateWorld(MineralType.MineralGroundOnly, this.getFieldX(), this.getFieldY());
		}
		GameWorldHelper.updateWorld(this.activeMinType, this.getFieldX(), this.getFieldY() - 1);
	}
	
}
