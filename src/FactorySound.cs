/*
 * Extends TORVOROFactorySound with clips assigned on the component. Each one-shot method passes
 * its clip to the base playSound. Looping sounds go through playLoop and stopLoop with a fixed
 * slot index, so the play and stop calls for one sound always address the same slot. playMusic
 * intercepts the boss id and passes every other scene id to the base class. factory() returns the
 * shared instance cast to this type.
 */
using UnityEngine;

/// <summary>
/// The game's sounds. Digging, engine, driving and the mammoth's run loop until stopped, each in
/// its own static slot; boss fights (scene id -10) have their own music.
/// </summary>
public class FactorySound : TORVOROFactorySound
{
	/// <summary>
	/// Scene builders are registered only for 0 to 3, so -10 cannot collide with a build index.
	/// </summary>
	private const int BOSS_MUSIC = -10;

	/// <summary>
	/// There are four slots, 0 to 3. The Start scene spawns this component with staticSource = 4.
	/// </summary>
	private const int SLOT_DIGGING = 0;
	private const int SLOT_ENGINE = 1;
	private const int SLOT_DRIVING = 2;
	private const int SLOT_MAMUT_RUN = 3;

	public AudioClip bossMusic;

	public AudioClip absorbShield;
	public AudioClip addCoins;
	public AudioClip addShield;
	public AudioClip arrivedToDestination;
	public AudioClip bombDynamiteExplosion;
	public AudioClip buildBase;
	public AudioClip buildTeleport;
	public AudioClip buyButton;
	public AudioClip cantFindItem;
	public AudioClip claimRewards;
	public AudioClip destroyBlock;
	public AudioClip diggerDeath;
	public AudioClip diggerHit;
	public AudioClip enterShop;
	public AudioClip enterTeleport;
	public AudioClip fallHit;
	public AudioClip fallingBlocks;
	public AudioClip foundNewItem;
	public AudioClip gameOver;
	public AudioClip gasHit;
	public AudioClip iceBreake;
	public AudioClip lawaHit;
	public AudioClip lowFuel;
	public AudioClip mamutDead;
	public AudioClip mamutHit;
	public AudioClip mamutJump;
	public AudioClip mineActivated;
	public AudioClip sellAllMineralsButton;
	public AudioClip shopRefill;
	public AudioClip shopRepair;
	public AudioClip stoneFalling;
	public AudioClip takeMineral;
	public AudioClip throwMineral;
	public AudioClip turnOnNavigation;
	public AudioClip upgradeDiggerOnNewTier;
	public AudioClip waterHit;
	public AudioClip winGame;
	public AudioClip digging;
	public AudioClip engine;
	public AudioClip driving;
	public AudioClip mamutRun;

	public static FactorySound factory()
	{
		// The cast throws if the shared instance is some other TORVOROFactorySound. A null
		// instance comes back as null.
		return (FactorySound)Instance();
	}

	public override void playMusic(int sceneId)
	{
		// Checked before base.playMusic, so the boss id never reaches the base class's per-scene
		// music.
		if (sceneId == BOSS_MUSIC)
		{
			playMusicClip(bossMusic);
			return;
		}

		base.playMusic(sceneId);
	}

	/// <summary>
	/// This and each method down to playWinGame play their clip once through playSound and keep no
	/// slot.
	/// </summary>
	public void playAbsorbShield()
	{
		playSound(absorbShield);
	}

	public void playAddCoins()
	{
		playSound(addCoins);
	}

	public void playAddShield()
	{
		playSound(addShield);
	}

	public void playArrivedToDestination()
	{
		playSound(arrivedToDestination);
	}

	public void playBombDynamiteExplosion()
	{
		playSound(bombDynamiteExplosion);
	}

	public void playBuildBase()
	{
		playSound(buildBase);
	}

	public void playBuildTeleport()
	{
		playSound(buildTeleport);
	}

	public void playBuyButton()
	{
		playSound(buyButton);
	}

	public void playCantFindItem()
	{
		playSound(cantFindItem);
	}

	public void playClaimRewards()
	{
		playSound(claimRewards);
	}

	public void playDestroyBlock()
	{
		playSound(destroyBlock);
	}

	public void playDiggerDeath()
	{
		playSound(diggerDeath);
	}

	public void playDiggerHit()
	{
		playSound(diggerHit);
	}

	public void playEnterShop()
	{
		playSound(enterShop);
	}

	public void playEnterTeleport()
	{
		playSound(enterTeleport);
	}

	public void playFallHit()
	{
		playSound(fallHit);
	}

	public void playFallingBlocks()
	{
		playSound(fallingBlocks);
	}

	public void playFoundNewItem()
	{
		playSound(foundNewItem);
	}

	public void playGameOver()
	{
		playSound(gameOver);
	}

	public void playGasHit()
	{
		playSound(gasHit);
	}

	public void playIceBreake()
	{
		playSound(iceBreake);
	}

	public void playLawaHit()
	{
		playSound(lawaHit);
	}

	public void playLowFuel()
	{
		playSound(lowFuel);
	}

	public void playMamutDead()
	{
		playSound(mamutDead);
	}

	public void playMamutHit()
	{
		playSound(mamutHit);
	}

	public void playMamutJump()
	{
		playSound(mamutJump);
	}

	public void playMineActivated()
	{
		playSound(mineActivated);
	}

	public void playSellAllMineralsButton()
	{
		playSound(sellAllMineralsButton);
	}

	public void playShopRefill()
	{
		playSound(shopRefill);
	}

	public void playShopRepair()
	{
		playSound(shopRepair);
	}

	public void playStoneFalling()
	{
		playSound(stoneFalling);
	}

	public void playTakeMineral()
	{
		playSound(takeMineral);
	}

	public void playThrowMineral()
	{
		playSound(throwMineral);
	}

	public void playTurnOnNavigation()
	{
		playSound(turnOnNavigation);
	}

	public void playUpgradeDiggerOnNewTier()
	{
		playSound(upgradeDiggerOnNewTier);
	}

	public void playWaterHit()
	{
		playSound(waterHit);
	}

	public void playWinGame()
	{
		playSound(winGame);
	}

	public void playDigging()
	{
		// Calling this again while digging plays on the same slot and does not open a second one.
		playLoop(SLOT_DIGGING, digging);
	}

	public void stopDigging()
	{
		stopLoop(SLOT_DIGGING);
	}

	public void playEngine()
	{
		playLoop(SLOT_ENGINE, engine);
	}

	public void stopEngine()
	{
		stopLoop(SLOT_ENGINE);
	}

	public void playDriving()
	{
		playLoop(SLOT_DRIVING, driving);
	}

	public void stopDriving()
	{
		stopLoop(SLOT_DRIVING);
	}

	public void playMamutRun()
	{
		playLoop(SLOT_MAMUT_RUN, mamutRun);
	}

	public void stopMamutRun()
	{
		stopLoop(SLOT_MAMUT_RUN);
	}
}
