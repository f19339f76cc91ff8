using UnityEngine;

/// <summary>
/// Respawn GUI which controlls time valid respawn player. Also account
/// watching reklama to save life.
/// </summary>
public class RespawnGUI : TORVOROGuiPanelInterface
{
	// -----------------------------------------------
	// Public Properties
	// ----------------------------------------------
	public GameObject btnFreeRespawn;
	public UI2DSprite timerSprite;
	public UILabel lTimer;
	public IcoValueScript lifeCost;

	/// <summary>
	/// The countdown is in seconds, while startTimer takes milliseconds.
	/// </summary>
	private float timeInSec = 5.0f;
	private int costOfLife = 30;

	// -----------------------------------------------
	// Init
	// -----------------------------------------------
	public static RespawnGUI create()
	{
		return create<RespawnGUI>("Panels/Game/RespawnUI", "RespawnUI");
	}

	// -----------------------------------------------
	// Queries
	// -----------------------------------------------
	public override void onShowUpdate()
	{
		// Delegates are kept after hide so the caller still gets the respawn result.
		removeDelegatesOnHide = false;
		recountAgain();
	}

	private void recountAgain()
	{
		// The cost is read from data, with 30 as the default.
		costOfLife = TORVORO.data().getInt("diamondRespawnCost", 30);

		bool isAds = GameAds.get().isNormalAdsAvailable();
		if (isAds && AdvertiseUtils.canShowSaveLifeAds())
		{
			btnFreeRespawn.SetActive(true);
		}
		else
		{
			btnFreeRespawn.SetActive(false);
		}

		lifeCost.initAs(GameIds.Ico_Diamonds, costOfLife);

		// The label shows one more than the remaining seconds. For example, 5 s shows "6" and the
		// last visible value is "1".
		lTimer.text = string.Empty + (timeInSec + 1);
		timerSprite.fillAmount = 100;
		startTimer(timeInSec * 1000);

		FactorySound.factory().playGameOver();
	}

	private void Update()
	{
		updateTimer();
	}

	// -----------------------------------------------
	// On Timer
	// -----------------------------------------------
	protected override void onTimerEnd()
	{
		// On timeout the panel closes without onReturnOK, so the caller gets no OK result.
		lTimer.text = string.Empty;
		timerSprite.fillAmount = 0;
		this.onClickClose();
	}

	protected override void onTimerUpdate(float toEnd)
	{
		// The fill runs from 1 down to 0 as toEnd goes from timeInSec to 0.
		timerSprite.fillAmount = toEnd / timeInSec;
		lTimer.text = string.Empty + (int)(toEnd + 1);
	}

	// -----------------------------------------------
	// On Click
	// -----------------------------------------------
	public void onClickedRespawn()
	{
		// The timer stops before the purchase. On failure, the whole offer restarts after 500 ms,
		// including the timer and the game-over sound.
		stopTimer();

		// Check if the player takes money
		if (GUtils.tryToBuyForDiamonds(costOfLife))
		{
			// Okay - player can respawn
			onReturnOK();
			FactorySound.factory().playBuyButton();
		}
		else
		{
			// Okay - player can't respawn
			TORVOROThread.onPostStart(this, 500, delegate ()
			{
				recountAgain();
			});
		}
	}

	/// <summary>
	/// On clicked action for free respawn - respawn when
	/// reklama played
	/// </summary>
	public void onClickedFreeRespawn()
	{
		btnFreeRespawn.SetActive(false);
		stopTimer();
		// The delegate is set before the ad opens. Respawn happens only when the ad's end callback
		// fires.
		GameAds.get().delegateEndAds = delegate ()
		{
			onReturnOK();
		};
		GameAds.get().forceOpenNormalAds();

		AdvertiseUtils.incrementSaveLifeAds();
	}

	// -----------------------------------------------
	// Private Members
	// -----------------------------------------------
	private void onReturnOK()
	{
		// Notify player respawns
		if (delegateDialog != null)
		{
			// Id -1 marks the respawn result for the caller.
			delegateDialog(-1, TORVORODialogButtonType.DialogOK);
		}
		// Sound in GC
		onHide();
	}
}
