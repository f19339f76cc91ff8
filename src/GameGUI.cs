/*
 * In-game HUD that drives the mobile arrows, life regeneration, the boss mode display and the
 * check for finishing the world, and opens the shop, map and menus. Update hides the arrows while
 * time is paused and tries to regenerate life every 10 seconds. Every 5 seconds it also checks
 * canFinishWorld, until the finish panel has been shown once. Each menu handler pauses the game
 * first and resumes it from the opened panel's delegate. Some handlers go through showGameAds and
 * pause again inside its callback.
 */
using UnityEngine;

public class GameGUI : TORVOROGuiPanelInterface
{
    public GameObject tutorialUserBtn;
    public GameObject tutorialBackpack;
    public GameObject tutorialNavigation;
    public ShopButtonsScript shopButtonsScript;
    public InGameAnimControllerScript inGameAnimations;
    public DiggerInputManager mobileArrows;
    public BossLifeScript bossLifeScript;

	public GameObject[] objectToDisableInBossMode;
	/// <summary>
	/// Read once in onAwake from the current world.
	/// </summary>
	private bool isBossMap = false;
	
    public static GameGUI create()
    {
        return create<GameGUI>("Panels/Game/GameUI", "GameUI");
    }
	
	private void updateObjectForBossMode(bool areEnabled)
	{
		// Only toggles objects whose state differs, so calling this every frame does not call
		// SetActive every frame.
		for(int i = 0; i < objectToDisableInBossMode.Length; i++)
		{
			if(objectToDisableInBossMode[i].activeSelf != areEnabled)
			{
				objectToDisableInBossMode[i].SetActive(areEnabled);
			}
		}
	}

    public override void onAwake(TORVOROData data)
    {
        bossLifeScript.updateBossLife();
        bossLifeScript.hideBossLife();
        mobileArrows.setVisibility(false);
        inGameAnimations.reset();
        shopButtonsScript.hide();
		
        isBossMap = PlayerController.world().isBossWorld();
    }

    public override void onShowUpdate()
    {
        shopButtonsScript.hide();
        PlayerController.get().callUpdateBuildBasesGoal();
    }
    /// <summary>
    /// Seconds left until the next attempt to regenerate life, counted down in Update.
    /// </summary>
    float timeToRegenerate = 10;

    /// <summary>
    /// Seconds left until the next check for finishing the world.
    /// </summary>
    float timeToUpdate = 5;

    void Update()
    {
        // A timeScale below 0.1 counts as paused: the arrows hide and both countdowns freeze, then
        // continue where they stopped.
        if (Time.timeScale < 0.1f)
        {
            mobileArrows.setVisibility(false);
            return;
        }
        if (!mobileArrows.areActive())
        {
            mobileArrows.setVisibility(true);
        }

        timeToRegenerate -= Time.deltaTime;
        if (timeToRegenerate <= 0)
        {
            InGameController.getPlayer().regenerateUserLifeIfCan();
            // Reset to the full period instead of adding it, so one long frame triggers only one
            // regeneration.
            timeToRegenerate = 10;
        }
		
		if(isBossMap)
		{
			// Update only ever turns the life bar on. The objects in objectToDisableInBossMode are
			// hidden while boss mode is on and shown otherwise.
			if(BossCageController.isBossMode())
			{
				bossLifeScript.gameObject.SetActive(true);
			}
			bossLifeScript.updateBossLife();
			
			updateObjectForBossMode(!BossCageController.isBossMode());
		}

        // Once the finish panel has been shown, the 5-second check stops for good. FinishWorldGUI
        // sets the same flag.
        if (PlayerController.world().finishWorldPanelWasShown)
        {
            return;
        }
        timeToUpdate -= Time.deltaTime;
        if (timeToUpdate <= 0)
        {
            timeToUpdate = 5;
            if (PlayerController.get().canFinishWorld())
            {
                // Set before opening, so later frames do not open the panel again.
                PlayerController.world().finishWorldPanelWasShown = true;
                UIController.getUI().openFinish();
            }
        }
    }

    public void onClickedBaseShopEnter()
    {
        FactorySound.factory().playEnterShop();
        InGameController.getGameWorld().baseContrl.goInsideBase();
    }

    public void onClickedBaseBuild()
    {
        InGameController.getGameWorld().baseContrl.goBuildBase();
    }

    public void onClickedTeleport()
    {
        UIController.getUI().pauseGame();
        // TeleportGUI.create takes the resume delegate directly instead of through setDelegate.
        TeleportGUI.create(delegate
            {
                UIController.getUI().resumeGame();
            }).onShow();
    }

    public void onClickedPause()
    {
        UIController.getUI().pauseGame();
        UIController.getUI().openPause().setDelegate(delegate
        {
            UIController.getUI().resumeGame();
        });
    }

    public void onClickedBackpack()
    {
        UIController.getUI().pauseGame();
        // The game is paused both before showGameAds and again inside its callback, right before
        // the backpack opens.
        GC.get().showGameAds(delegate
        {
            UIController.getUI().pauseGame();
            UIController.getUI().openBackpack().setDelegate(delegate
            {
                UIController.getUI().resumeGame();
            });
        });
    }

    public void onClickedUserPanel()
    {
        UIController.getUI().pauseGame();
        GC.get().showGameAds(delegate
        {
            UIController.getUI().pauseGame();
            UIController.getUI().openUserPanel().setDelegate(delegate
            {
                UIController.getUI().resumeGame();
            });
        });
    }

    public void onClickedDiamonds()
    {
        UIController.getUI().pauseGame();
        UIController.getUI().openDiamonds().setDelegate(delegate
        {
            UIController.getUI().resumeGame();
        });
    }

    public void onClickedMoney()
    {
        UIController.getUI().pauseGame();
        UIController.getUI().openCoins().setDelegate(delegate
        {
            UIController.getUI().resumeGame();
        });
    }

    public void onClickedPills()
    {
        UIController.getUI().pauseGame();
        UIController.getUI().openPills().setDelegate(delegate
        {
            UIController.getUI().resumeGame();
        });
    }

    public void onClickedLifeFuel()
    {
        UIController.getUI().pauseGame();
        RepairRefuelDialog.showDialog().setDelegate(delegate
        {
            UIController.getUI().resumeGame();
        });
    }

    public void onClickedMap()
    {
		UIController.getUI().pauseGame();
        GC.get().showGameAds(delegate
        {
		    UIController.getUI().pauseGame();
			// Scene 3 loads from the callback of checkIfItIsBossMode. Unlike the other handlers,
			// nothing here resumes the game.
			GC.get().checkIfItIsBossMode(delegate
			{
				GC.get().onLoadScene(3, true);
			});
        });
    }

    public void onClickedNavigation()
    {
        UIController.getUI().pauseGame();
        GC.get().showGameAds(delegate
        {
            UIController.getUI().pauseGame();
            UIController.getUI().openNavigation().setDelegate(delegate
            {
                UIController.getUI().resumeGame();
            });
        });
    }
}
