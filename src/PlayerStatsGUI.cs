/*
 * Shows goal progress for the current world part. It shows a grid with one button per goal, a
 * finished-over-total label, the finish-world button state and the digger level panel. onAwake
 * reads the goal count once from the world data. Each time the panel is shown, onShowUpdate
 * rebuilds the grid to that count and refreshes the rest. Grid positions at or past the count are
 * hidden in both grid callbacks.
 */
using UnityEngine;

/// <summary>
/// Level UI statistics controller.
/// </summary>
public class PlayerStatsGUI : TORVOROGridGuiPanelInterface
{
	// -----------------------------------------------
	// Public Members
	// -----------------------------------------------
	public LevelPanelScript lvlPanelScript;
	public DiggerButton btnAds;
	public DiggerButton btnChangeWorld;
	public DiggerButton btnFinishWorld;
	public UILabel lFinishedGoalsAllGoals;

	// Properties
	private WorldData activeWorldData;
	/// <summary>
	/// Cached in onAwake and not re-read on later shows.
	/// </summary>
	private int availableGoals;

	// -----------------------------------------------
	// Init
	// -----------------------------------------------
	public override void onAwake(TORVOROData data)
	{
		activeWorldData = GUtils.getWorldDataFor(PlayerController.world().worldPart);
		availableGoals = activeWorldData.availableGoals.Length;

		this.createGridWith(availableGoals, false);
	}

	public override void onShowUpdate()
	{
		// The grid is re-created with the cached count and then updated on every show.
		this.createGridWith(availableGoals, false);
		this.updateGridToCount(availableGoals);

		if (PlayerController.get().canFinishWorld())
		{
			btnFinishWorld.enableBtn();
		}
		else
		{
			btnFinishWorld.disableBtn();
		}

		int alreadyFinished = PlayerController.get().alreadyFinishedGoalsNumber();
		int allGoals = activeWorldData.availableGoals.Length;
		// Shows finished over total, e.g. 3 of 5 goals gives "3 / 5"; the total is read again from
		// the world data, not from the cached count.
		lFinishedGoalsAllGoals.text = string.Empty + alreadyFinished + " / " + allGoals;

		refreshDiggerCostAndLevels();
	}

	// -----------------------------------------------
	// Controller
	// -----------------------------------------------
	private void refreshDiggerCostAndLevels()
	{
		// Without active world data, the level panel and counters keep their previous state.
		if (PlayerController.world() == null)
		{
			return;
		}

		lvlPanelScript.showLevel(PlayerController.world().diggerSettingsId);
		updateCounters();
	}

	// -----------------------------------------------
	// Grid
	// -----------------------------------------------
	protected override void OnCreateButton(GameObject newButton, int position)
	{
		// Positions from availableGoals upward are hidden instead of initialised.
		if (position >= availableGoals)
		{
			newButton.SetActive(false);
			return;
		}

		BtnWorldGoalCurrentValueScript btnScript = newButton.GetComponent<BtnWorldGoalCurrentValueScript>();
		newButton.SetActive(true);
		// The goal button gets its position as goal index and no notify target.
		btnScript.initAs(position, null);
	}

	protected override void OnUpdateButton(GameObject updateButton, int position)
	{
		if (position >= availableGoals)
		{
			updateButton.SetActive(false);
			return;
		}

		BtnWorldGoalCurrentValueScript btnScript = updateButton.GetComponent<BtnWorldGoalCurrentValueScript>();
		updateButton.SetActive(true);
		btnScript.refresh();
	}

	// -----------------------------------------------
	// On Clicked
	// -----------------------------------------------
	public void onClickedRewardsAds()
	{
		// Only disables the ads button.
		btnAds.disableBtn();
	}

	public void onClickedNewWorlds()
	{
		UIController.getUI().openFinish();
	}

	public void onClickedOpenDiggerDetails()
	{
		GC.get().checkIfItIsBossMode(delegate() 
			{
				// The City target is stored on GC inside the boss-mode callback, before the scene
				// load starts.
				GC.get().needToOpenInCity = ToOpenInCityIds.ACTIVE_PLAYER_CARD;
				GC.get().onLoadScene((int)GlobalDefinitions.GameLevels.City, true);
			});
	}

	public void onShowDiggerTooltip()
	{
		PlayerTooltip.showPlayerTooltip(PlayerController.world().diggerSettingsId, false);
	}
}
