/*
 * A stone that carries a bomb sprite. It uses the inherited shake-and-fall timing, and its three
 * stages draw the same bomb and ground sprites, differing only in the collider and the animation.
 * When the fall finishes, it either moves one cell down or explodes, depending on whether the cell
 * two below is empty for stones.
 */
using UnityEngine;

public class DynamiteStoneComponent : BaseTimerComponent {
	protected override void createFirst() {
		mainParent.stone.SetActive(true);
		mainParent.bombSprite.gameObject.SetActive(true);
		// The collider stays off while resting and shaking and is turned on only by createFalling.
		mainParent.getStoneCollider().enabled = false;
		
		// MineralExplosionStone_0 gets special sprite 2, and every other type gets special sprite
		// 3.
		if(this.activeMinType == MineralType.MineralExplosionStone_0) {
			mainParent.bombSprite.sprite = FactoryWorldEarthSprite.factory().getSpecial(2);
		} else {
			mainParent.bombSprite.sprite = FactoryWorldEarthSprite.factory().getSpecial(3);
		}
		
		parentField.getMainField().sprite = FactoryWorldEarthSprite.factory().getGround(1);
	}

	protected override void createShaking() {
		mainParent.stone.SetActive(true);
		mainParent.bombSprite.gameObject.SetActive(true);
		mainParent.getStoneCollider().enabled = false;
		
		if(this.activeMinType == MineralType.MineralExplosionStone_0) {
			mainParent.bombSprite.sprite = FactoryWorldEarthSprite.factory().getSpecial(2);
		} else {
			mainParent.bombSprite.sprite = FactoryWorldEarthSprite.factory().getSpecial(3);
		}
		
		parentField.getMainField().sprite = FactoryWorldEarthSprite.factory().getGround(1);
		
		mAnim.enabled = true;
		mAnim.Play("Shake", 0, 0);
	}

	protected override int createFalling() {
		mainParent.stone.SetActive(true);
		mainParent.bombSprite.gameObject.SetActive(true);
		mainParent.getStoneCollider().enabled = true;
		
		if(this.activeMinType == MineralType.MineralExplosionStone_0) {
			mainParent.bombSprite.sprite = FactoryWorldEarthSprite.factory().getSpecial(2);
		} else {
			mainParent.bombSprite.sprite = FactoryWorldEarthSprite.factory().getSpecial(3);
		}
		
		parentField.getMainField().sprite = FactoryWorldEarthSprite.factory().getGround(1);

		mAnim.enabled = true;
		mAnim.Play("FallDown", 0, 0);
		FactorySound.factory().playStoneFalling();
		// finishAction ignores this value, so the fast-fall 100 and this 100 behave the same.
		return 100;
	}
	
	protected override void finishAction(int value) {
		int fieldX = getFieldX();
		int fieldY = getFieldY();

		// The stone is about to occupy the cell below, so the check looks one further down. For a
		// stone at (5,10), a blocked cell (5,8) sets off an explosion over x 4 to 6 and y 8 to 10.
		bool isEmpty = GameWorldHelper.isEmptyForStones(fieldX, fieldY - 2);
		if(!isEmpty) {
			InGameController.get().shakeCameraFor(0.05f, gameObject.transform.position);
			
			// Nine cells are covered: the three columns around the stone, from its own row down to
			// two rows below, each through the IfNotImmortal variant.
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 1, fieldY - 2);
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 1, fieldY);
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 1, fieldY - 1);
			
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY - 2);
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY);
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY - 1);
			
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 1, fieldY - 2);
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 1, fieldY);
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 1, fieldY - 1);
			FactorySound.factory().playBombDynamiteExplosion();
		} else {
			// Nothing is below to land on: the old cell becomes MineralStone_0 and the cell below
			// takes this stone's type, so the next check continues from there.
			GameWorldHelper.updateWorld(MineralType.MineralStone_0, fieldX, fieldY);
			GameWorldHelper.updateWorld(this.activeMinType, fieldX, fieldY - 1);
		}
	}
}
