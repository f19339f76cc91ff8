/*
 * Runs the panel where the player picks a world part and a digger before starting, continuing or
 * restarting a game. Selecting a part, whether from a grid button, on show, or through
 * showCurrentMapAsActive or showNextMapAsActive, goes through updateGoalsFor. That method stores
 * the part in worldPart, switches the Play, Continue, Restart and Change player buttons, and
 * rebuilds the goal and mineral grids from that part's WorldData. The fields worldPart, playerID
 * and activePlayingWorld are shared by every method, with -1 meaning "not set". If the shown part
 * equals activePlayingWorld, the panel works with the running world's saved digger and goal
 * progress. Otherwise it works with the locally chosen playerID.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChoosePlayerAndMapGUI : TORVOROGridGuiPanelInterface
{
	private World worldType = 0;
	private MapWorldType mapType = 0;
	
	public UIScrollView mainScroll = null;
	
	public LevelPanelScript selectedDiggerPanel = null;

	public BtnWorldGoalsScript oneGoalObj = null;
	public UIGrid goalGridPanel = null;

	public BtnMineralScript oneMineralObj = null;
	public UIGrid mineralGridPanel = null;
	
	public UIScrollView mineralScroll = null;
	public UIScrollView goalScroll = null;
	
	public GameObject btnPlay = null;
	public GameObject btnContinue = null;
	public GameObject btnChangePlayer = null;
	public GameObject btnRestart = null;
	public GameObject availableDigger = null;
	public GameObject noDigger = null;

	/// <summary>
	/// Index of the selected world part, or -1 before any selection. Only updateGoalsFor writes it,
	/// and the grid buttons compare against it for their highlight.
	/// </summary>
	private int worldPart = -1;
	/// <summary>
	/// Digger chosen for a new game. It stays -1 until the first show replaces it with
	/// GameProgress.START_DIGGER, and updateGoalsFor falls back to the start digger when this one
	/// is locked.
	/// </summary>
	private int playerID = -1;

	private List<GameObject> listOfGoals = new List<GameObject>();
	private List<GameObject> listOfMinerals = new List<GameObject>();

    /// <summary>
    /// World part of the game in progress, or -1 when none is marked. Parts equal to it get
    /// Continue and Restart instead of Play.
    /// </summary>
    private int activePlayingWorld = -1;

    public static ChoosePlayerAndMapGUI create()
	{
		 ChoosePlayerAndMapGUI panel = create<ChoosePlayerAndMapGUI>("Panels/City/ChooseWorldPartUI", "ChooseWorldPartUI");
         // The flag is set to false here and again on every show, so it is already false when the
         // caller adds its return delegate.
         panel.removeDelegatesOnHide = false;
         return panel;
	}

	public void setWorldType(World world)
	{
		this.worldType = world;
	}

	public int getSelectedWorldPart()
	{
		return this.worldPart;
	}

	// ========================================================

	public override void onShowUpdate()
	{
        removeDelegatesOnHide = false;
		// The part buttons are rebuilt on every show, one per world data entry.
		this.createGridWith(GUtils.getWorldDataSize(), true);

		if(this.playerID == -1)
		{
			this.playerID = GameProgress.START_DIGGER;
		}

		// With nothing selected yet, part 0 is selected. updateGoalsFor assigns worldPart, so the
		// check below already sees 0.
		if(this.worldPart == -1)
		{
		    updateGoalsFor(0);
		}
		else
		{
			updateGoalsFor(this.worldPart);
		}

		// The part being played already shows its saved digger.
		if(this.worldPart != activePlayingWorld || PlayerController.world() == null)
		{
			updatePlayerData();
		}
		this.refreshView();
	}

    public void showCurrentMapAsActive()
    {
        if (PlayerController.get() != null && PlayerController.world() != null)
        {
            activePlayingWorld = PlayerController.world().worldPart;
            updateGoalsFor(activePlayingWorld);
        }
        refreshView();
    }

    /// <summary>
    /// Selects the part after the one being played, e.g. running part 2 selects part 3. Because
    /// activePlayingWorld stays 2, part 3 takes the Play branch of updateGoalsFor. Without a
    /// running world the call does nothing, not even a grid refresh.
    /// </summary>
    public void showNextMapAsActive()
    {
        if(PlayerController.get() == null || PlayerController.world() == null)
        {
            return;
        }
        activePlayingWorld = PlayerController.world().worldPart;
        updateGoalsFor(activePlayingWorld + 1);
        refreshView();
    }

    private void refreshView()
    {
        this.updateGrid();
    }

	protected override void OnCreateButton(GameObject newButton, int position)
	{
		BtnPartWorldScript script = newButton.GetComponent<BtnPartWorldScript>();
		script.initAs(position, this);
		script.setAsSelected(this.worldPart == position);
	}

	protected override void OnUpdateButton(GameObject updateButton, int position)
	{
		BtnPartWorldScript script = updateButton.GetComponent<BtnPartWorldScript>();
		script.refresh();
		script.setAsSelected(this.worldPart == position);
	}

	/// <summary>
	/// The button id is used directly as the world part index, and actionID is ignored.
	/// </summary>
	public override void onNotifyFromButton(int btnID, int actionID)
	{
		updateGoalsFor(btnID);
		refreshView();
	}

	// ========================================================

    private void updateGoalsFor(int setGoalsFor)
    {
        bool isDiggerSelectedPossible = false;

        // Branch for the part already being played. With a loaded world, the digger and its unlock
        // state come from the saved world. Otherwise playerID is checked and replaced by the start
        // digger when locked.
        if(activePlayingWorld >= 0 && setGoalsFor == activePlayingWorld)
        {
            btnPlay.SetActive(false);
            btnContinue.SetActive(true);
            btnChangePlayer.SetActive(false);
            btnRestart.SetActive(true);

            if (PlayerController.world() != null)
            {
                selectedDiggerPanel.showLevel(PlayerController.world().diggerSettingsId);
                isDiggerSelectedPossible = GC.digger(PlayerController.world().diggerSettingsId).isUnlocked();
            }
            else
            {
                isDiggerSelectedPossible = GC.digger(playerID).isUnlocked();
                if(!isDiggerSelectedPossible)
                {
                    isDiggerSelectedPossible = GC.digger(GameProgress.START_DIGGER).isUnlocked();
                    playerID = GameProgress.START_DIGGER;
                }
            }
        }
        else
        {
            btnPlay.SetActive(true);
            btnContinue.SetActive(false);
            btnRestart.SetActive(false);
            btnChangePlayer.SetActive(true);

            isDiggerSelectedPossible = GC.digger(playerID).isUnlocked();
            if(!isDiggerSelectedPossible)
            {
                isDiggerSelectedPossible = GC.digger(GameProgress.START_DIGGER).isUnlocked();
                playerID = GameProgress.START_DIGGER;
            }

            updatePlayerData();
        }

        // When no usable digger exists, both start buttons are hidden, whichever branch ran above.
        if(isDiggerSelectedPossible)
        {
            availableDigger.SetActive(true);
            noDigger.SetActive(false);
        }
        else
        {
            availableDigger.SetActive(false);
            noDigger.SetActive(true);

            btnPlay.SetActive(false);
            btnContinue.SetActive(false);
        }

		// restart scrolls
		mineralScroll.ResetPosition();
		goalScroll.ResetPosition();

		// worldPart is assigned only after the button states are set. If no WorldData exists, the
		// method returns before the goal and mineral grids are rebuilt, so they keep showing the
		// previous part.
		this.worldPart = setGoalsFor;
		WorldData wd = GUtils.getWorldDataFor(this.worldPart);
		if(wd == null)
		{
			return;
		}

		createGridWith(goalGridPanel, oneGoalObj.gameObject, ref listOfGoals, wd.availableGoals.Length, true, null);
		createGridWith(mineralGridPanel, oneMineralObj.gameObject, ref listOfMinerals, wd.availableMinerals.Length, true, null);

		updateGridToCount(goalGridPanel, ref listOfGoals, wd.availableGoals.Length, delegate(GameObject updateButton, int position)
		{
			// Any button at a position past the goal count is hidden rather than removed, so it
			// can be reused for a part with more goals.
			if(wd.availableGoals.Length <= position)
			{
				updateButton.SetActive(false);
				return;
			}
			updateButton.SetActive(true);

			BtnWorldGoalsScript script = updateButton.GetComponent<BtnWorldGoalsScript>();
			script.initAs(position, this);
			
			string activeValue = null;
			// Progress values are only shown for the part being played. For any other part
			// activeValue stays null.
			if(activePlayingWorld >= 0 && setGoalsFor == activePlayingWorld)
			{
			    GoalData gd = wd.getGoalFor(position);
                // Digger level goals show the stored value plus one, so a stored 0 reads as 1.
                if (gd.type == GameIds.Goal_Digger_Level)
                {
                    activeValue = "" + (PlayerController.world().getGoalValueFor(gd.getGoalValueAsID()) + 1);
                }
                else
                {
                    activeValue = "" + PlayerController.world().getGoalValueFor(gd.getGoalValueAsID());
                }

                // Dig depth goals replace the value above with the stored value plus worldPart
                // times 1000. For example, part 2 with a stored 150 shows "2150".
                if (gd.type == GameIds.Goal_Dig_Deep)
                {
                    int offsetForDownLevels = worldPart * 1000;
                    activeValue = "" + (PlayerController.world().getGoalValueFor(gd.getGoalValueAsID()) + offsetForDownLevels);
                }
            }
			script.updateActiveValue(activeValue);
		});

		updateGridToCount(mineralGridPanel, ref listOfMinerals, wd.availableMinerals.Length, delegate(GameObject updateButton, int position)
		{
			if(wd.availableMinerals.Length <= position)
			{
				updateButton.SetActive(false);
				return;
			}
			updateButton.SetActive(true);
			
			BtnMineralScript script = updateButton.GetComponent<BtnMineralScript>();
			script.initAs(position, this);
		});
	}

	private void updatePlayerData()
	{
		selectedDiggerPanel.showLevel(playerID);
	}

	// CLICKED BTN START NEW GAME
	public void onClickedLetsPlay()
	{
		// we already have game
		if(TORVOROFilesUtils.ExistSave("gameSave", "saves/"))
		{
			DialogUtils.showDialogYesNo(TORVOROLoc.Get("dialog_start_new_game_when_we_have_old"),
            TORVOROLoc.Get("global_warning"),
            delegate(int dialogId, TORVORODialogButtonType dialog)
			{
				if(dialog == TORVORODialogButtonType.DialogOK)
				{
					GC.get().startNewGame(worldType, worldPart, mapType, playerID);
				}
			});
			return;
		}
		GC.get().startNewGame(worldType, worldPart, mapType, playerID);
	}

	// CLICKED BTN RESTART GAME
	public void onClickedRestartGame()
	{
		DialogUtils.showDialogYesNo(TORVOROLoc.Get("dialog_start_new_game_when_we_have_old"),
            TORVOROLoc.Get("global_warning"),
            delegate(int dialogId, TORVORODialogButtonType dialog)
		{
			if(dialog == TORVORODialogButtonType.DialogOK)
		    {
		        // The save file is deleted and the world cleared before activePlayingWorld is
		        // reset. The reset is what makes updateGoalsFor take the Play branch for this
		        // part.
		        TORVOROFilesUtils.DeleteSave("gameSave", "saves/");

                // restore all from init
                PlayerController.get().clearWorld();
                activePlayingWorld = -1;

                updateGoalsFor(worldPart);

                // Play is shown only when updateGoalsFor found a usable digger, which it signals
                // through availableDigger's active state.
                btnPlay.SetActive(availableDigger.activeSelf);
                btnContinue.SetActive(false);
                btnRestart.SetActive(false);
                btnChangePlayer.SetActive(true);

                this.updateGrid();
		    }
		});
	}

	public void onClickedContinue()
	{
		GC.get().loadOurGame();
	}

	public void onClickedChangePlayer()
	{
		OurDiggerListUI panel = CitySC.get().openOurDiggers();
		// The current digger is passed in as the preselected entry of the list.
		panel.setAsWithReturn(this.playerID);
		panel.setDelegateWithReturn(delegate(int dialogId, TORVORODialogButtonType dialog, object returnObj)
		{
			if(dialog == TORVORODialogButtonType.DialogOK)
			{
				// The returned object is cast straight to int as the chosen digger id. onShow runs
				// on both OK and cancel, so the panel redraws either way.
				this.playerID = (int) returnObj;
			}
			onShow();
		});
	}
}
