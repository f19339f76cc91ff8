/*
 * A mine that arms when the player comes close and then explodes, reusing the base class's shake
 * and fall timers. Its own onCheckActions replaces the base one, so the cells below it are never
 * checked. Once it starts shaking, the random wait runs, createFalling returns 0, and the short
 * fall timer then calls finishAction. MineralMine_0 destroys a plus shape of five cells, and other
 * mine types destroy a three-by-three block of nine.
 */
using UnityEngine;

public class MineComponent : BaseTimerComponent {
	
	private Vector2 playerPos;
	/// <summary>
	/// This is the largest per-axis distance, in cells, that triggers the mine. A mine at (10,5)
	/// arms for a player at (12,3) but not for one at (13,5).
	/// </summary>
	private int distanceToKabum = 2;

	protected override void createFirst() {
		// The animator stays off until activation, so a resting mine shows only its static sprite.
		mAnim.enabled = false;
		mainParent.mineSprite.gameObject.SetActive(true);
		mainParent.mineSprite.color = Color.white;
		
		// Here a type other than Mine_0 or Mine_1 keeps its current sprite, while createShaking
		// gives any type other than Mine_0 special sprite 1.
		if(this.activeMinType == MineralType.MineralMine_0) {
			mainParent.mineSprite.sprite = FactoryWorldEarthSprite.factory().getSpecial(0);
		} else if(this.activeMinType == MineralType.MineralMine_1) {
			mainParent.mineSprite.sprite = FactoryWorldEarthSprite.factory().getSpecial(1);
		}
	}

	protected override void createShaking() {
		mainParent.mineSprite.gameObject.SetActive(true);
		mainParent.mineSprite.color = Color.white;
		
		if(this.activeMinType == MineralType.MineralMine_0) {
			mainParent.mineSprite.sprite = FactoryWorldEarthSprite.factory().getSpecial(0);
		} else {
			mainParent.mineSprite.sprite = FactoryWorldEarthSprite.factory().getSpecial(1);
		}
		
		mAnim.enabled = true;
		// The speed is drawn between 0.8 and 1.2 on each activation, so every activated mine
		// pulses at its own pace.
		mAnim.speed = Random.Range(0.8f, 1.2f);
		mAnim.Play("MineActivatedAnim", 0, 0);
	}

	/// <summary>
	/// No fall visuals or value are needed, but the base class still starts its fall timer with
	/// this result, which delays the explosion slightly after the shake wait.
	/// </summary>
	protected override int createFalling() {
		return 0;
	}

	protected override void finishAction(int value) {
		InGameController.get().shakeCameraFor(0.1f, gameObject.transform.position);
		int fieldX = this.getFieldX();
		int fieldY = this.getFieldY();
		if(this.activeMinType == MineralType.MineralMine_0) {
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 1, fieldY);
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY);
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 1, fieldY);
			
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY - 1);
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY + 1);
		} else {
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 1, fieldY + 1);
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 1, fieldY);
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 1, fieldY - 1);

			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY + 1);
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY);
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY - 1);

			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 1, fieldY + 1);
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 1, fieldY);
			GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 1, fieldY - 1);
		}
		FactorySound.factory().playBombDynamiteExplosion();
	}

	protected override void onCheckActions(MineralType minType, int fieldX, int fieldY) {
		// After activation the timers own the mine, so later checks do nothing.
		if(isActivated || isFalling) {
			return;
		}

		Player player = InGameController.getPlayer();
		if(player == null) {
			return;
		}

		int playerFieldX = player.getPlayerFieldX();
		// The same variable now holds the absolute horizontal distance; the vertical distance is
		// computed only when the horizontal one is within range.
		playerFieldX = Mathf.Abs(playerFieldX - fieldX);
		if(playerFieldX <= this.distanceToKabum) {
			int playerFieldY = player.getPlayerFieldY();
			playerFieldY = Mathf.Abs(playerFieldY - fieldY);
			if(playerFieldY <= this.distanceToKabum) {
				if(this.activeMinType == MineralType.MineralUnknown) {
					this.activeMinType = GameWorldHelper.getWorld(fieldX, fieldY);
				}
				FactorySound.factory().playMineActivated();
				startShakingStone();
			}
		}
	}
}
