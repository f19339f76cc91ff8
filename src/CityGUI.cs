/*
 * Runs the city screen, which is the hub for opening shops, digger lists, settings, rewards and
 * the world-part chooser. Each open handler shows another panel and attaches a delegate that calls
 * onShow when that panel returns, so the city redraws afterwards. onShowUpdate refreshes the
 * counters, badges, active digger, rewarded-ad button and load button. FixedUpdate runs a 60
 * second countdown that rechecks the badges between shows. The onShow override clears other UI and
 * sets the time scale to 1 before the base show.
 */
using System;
using UnityEngine;

public class CityGUI : TORVOROShareInterface
{
	public GameObject btnRewardForTutorial;
	public GameObject btnLoadGame;

	// BADGES HELP ARE UPDATED FROM TWO PLACES
	// FIRST - THE badges IS SET AS TO BE UPDATE AFTER BUYING IT
	// SECOND THE checkTime IS REFRESHING IT IF THE ITEM TO BADGE IS GETTING TO LVL_TWO(WHICH IS HANDLED BY ANOTHER TIME)
	public BadgeScript[] badges = null;
    /// <summary>
    /// Seconds left until the next badge recheck. The countdown is reset to 60 on every show and
    /// after every check.
    /// </summary>
    private float currentTime = 60f;

	// ACTIVE DIGGER VIEW
	public ActiveDiggerScript activeDigger = null;

	public GameObject btnGameAds = null;

	public MoneyCounter moneyCounter = null;
	public DiamondCounter diamondCounter = null;
	
	public static CityGUI create()
	{
		return create<CityGUI>("Panels/City/CityUI", "CityUI");
	}
	
	public override void onShowUpdate()
	{
		base.onShowUpdate();
		
		// The time scale is set back to 1 in case the screen is entered from a paused or slowed
		// state.
		Time.timeScale = 1;

	    currentTime = 60f;
		moneyCounter.updateValue();
		diamondCounter.updateValue();
		
		if(CitySC.get() != null)
		{
			CitySC.get().setAsVisible(false);
		}
		
		// Null slots in the badges array are skipped, both here and in FixedUpdate.
		for(int i = 0; i < badges.Length; i++)
		{
			if(badges[i] != null)
			{
				badges[i].checkBadge();
			}
		}
		
		activeDigger.refreshDigger();

        // The rewarded-ad button is shown only if ads are allowed and an ad is also ready.
        // Otherwise it is hidden.
        if(AdvertiseUtils.canShowRewardsAds())
        {
            if (GameAds.get().isRewardAdsAvailable())
            {
                btnGameAds.SetActive(true);
            }
            else
            {
                btnGameAds.SetActive(false);
            }
        }
        else
        {
            btnGameAds.SetActive(false);
        }

        // Load game is shown only when a save file exists.
        btnLoadGame.SetActive(TORVOROFilesUtils.ExistSave("gameSave", "saves/"));
	}
	
	void FixedUpdate ()
    {
        // The fixed step's unscaled time is used so the badge timer counts real seconds at any frame rate.
        currentTime -= Time.fixedUnscaledDeltaTime;
        // With a 0.02 second fixed step, about 3000 steps pass between two badge checks.
        if(currentTime < 0)
        {
            TORVOROBaseAbstract.d("Checking badges...");
            for (int i = 0; i < badges.Length; i++)
            {
                if (badges[i] != null)
                {
                    badges[i].checkBadge();
                }
            }
            currentTime = 60;
        }
    }

	// ========================================================

    public void onClickNextNewGame()
    {
        ChoosePlayerAndMapGUI panel = ChoosePlayerAndMapGUI.create();
        // The next part is selected before onShow, so the chooser opens with that part already
        // set.
        panel.showNextMapAsActive();
        panel.onShow();
        panel.setDelegateWithReturn(delegate(int dialogId, TORVORODialogButtonType dialog, object returnObj)
		{
			onShow();
		});
    }

    public void onClickContinue()
    {
        GC.get().loadOurGame();
    }

    public void onClickOurDiggers()
	{
		CitySC.get().openOurDiggers().setDelegate(delegate(int dialogId, TORVORODialogButtonType dialog)
		{
			onShow();
		});
	}
	
	public void onClickUserPlayerPanel()
	{
		UserPlayerGUI panel = UserPlayerGUI.create();
		panel.onShow();
		
		GC.get().checkGifts();
	}
	
	public void onClickSettings()
	{
		CitySC.get().openSettings().setDelegate(delegate(int dialogId, TORVORODialogButtonType dialog)
        {
            onShow();
        });
	}
	
	// ==========================================================

	public void onClickDiamonds()
	{
		CitySC.get().setAsVisible(true);
		onHide();
		// Opening the diamond shop marks badges[0] as selected, so the array needs at least one
		// entry.
		badges[0].selectedBadge();
		CitySC.get().openDiamonds().setDelegate(delegate(int dialogId, TORVORODialogButtonType dialog)
		{
			onShow();
		});
	}

	public void onClickMoney()
	{
		CitySC.get().setAsVisible(true);
		onHide();
		// badges[1] is marked only when isFreeRewardAvailableFor(0) returns false.
		if(!GC.game().isFreeRewardAvailableFor(0))
		{
			badges[1].selectedBadge();
		}

        CitySC.get().openMoney().setDelegate(delegate(int dialogId, TORVORODialogButtonType dialog)
		{
			onShow();
		});
	}

	public void onClickPills()
	{
		CitySC.get().setAsVisible(true);
		onHide();
        CitySC.get().openPills().setDelegate(delegate(int dialogId, TORVORODialogButtonType dialog)
		{
			onShow();
		});
	}

	// ========================================================

	public void onClickPlayerCard(int diggerToOpen)
	{
		 PlayerCardGUI panel = CitySC.get().getPlayerCard();
		 panel.setShowDiggerWithID(diggerToOpen);
		 panel.setShowOnlyActiveDigger(false);
        CitySC.get().openPlayerCard().setDelegate(delegate(int dialogId, TORVORODialogButtonType dialog)
		{
			onShow();
		});
	}

	public void onClickOpenActiveDigger()
	{
		PlayerCardGUI panel = CitySC.get().getPlayerCard();
		panel.setShowDiggerWithID(PlayerController.world().diggerSettingsId);
		panel.setShowOnlyActiveDigger(true);
		CitySC.get().openPlayerCard().setDelegate(delegate(int dialogId, TORVORODialogButtonType dialog)
		{
			onShow();
		});
	}

    public void onClickRewards()
    {
        CitySC.get().openRewards().setDelegate(delegate(int dialogId, TORVORODialogButtonType dialog)
		{
			onShow();
		});
    }

    // ========================================================

    public void onClickItems()
    {
        if (!CitySC.get().isUnlockedOpeningUI)
        {
            return;
        }

        CitySC.get().openItems().setDelegate(delegate(int dialogId, TORVORODialogButtonType dialog)
        {
            onShow();
        });
    }

    public void onClickLeaders()
	{
		GC.get().showLeaderboards();
	}

	public void onClickDiggers()
	{
		if(!CitySC.get().isUnlockedOpeningUI)
		{
			return;
		}

		CitySC.get().openDiggers().setDelegateWithReturn(delegate(int dialogId, TORVORODialogButtonType dialog, object returnObj)
		{
			if(dialog == TORVORODialogButtonType.DialogOK)
			{
				// OK returns the picked digger's id and opens its card. That card's delegate then
				// redraws the city, and any other result redraws it directly.
				onClickPlayerCard((int) returnObj);
			}
			else
			{
				onShow();
			}
		});
	}

    // ================================================================================

    public void onClickRewardsAds()
    {
        // The button is hidden first so it cannot start a second ad while one is running.
        btnGameAds.SetActive(false);
        // A captured local flag, so the reward below is granted once per tap even if the end
        // delegate fires more than once.
        bool wasTaken = false;
        CitySC.get().hideAllUI();
        CitySC.get().setAsVisible(false);
        GameAds.get().delegateEndRewardAds = (delegate (bool success)
        {
            // Counters are refreshed before the guard, so a repeated call still updates them.
            GC.get().refreshCounters();
            if(wasTaken)
            {
                // delegate is fake from editor and for some other reason is called twice...
                return;
            }
            wasTaken = true;

            if (success)
            {
                AdvertiseUtils.incrementRewardsAds();
                // The diamond amount comes from the "diamondsPerRewardAds" data key and is 0 if
                // the key is absent.
                long diamondsReward = TORVORO.data().getInt("diamondsPerRewardAds", 0);
                GUtils.changeValueFor(GameIds.Ico_Diamonds, diamondsReward);
                GC.get().refreshCounters();

                FactorySound.factory().playClaimRewards();
                GlobalRewardAchieveGUI.create().onShowWithItem(GlobalRewardItems.create(diamondsReward, GlobalSprites.factory().getDiamond()))
                    .setDelegate(delegate(int dialogId, TORVORODialogButtonType dialog) 
                {
                    onShow();
                });

            }
            else
            {
                // When no reward is given, the panel is hidden and shown again to rebuild it,
                // including the ad button state.
                onHide();
                onShow();
            }
        });
        GameAds.get().openRewardAds();
    }

    // ================================================================================

    public void onClickOurGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    // ================================================================================

    public override TORVOROGuiPanelInterface onShow()
    {
        TORVORO.clearUI();
        Time.timeScale = 1;
        return base.onShow();
    }
}
