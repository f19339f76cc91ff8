/*
 * Marks the current world part as passed and saves the config. It then shows one stats cell per
 * goal, all starting hidden, which appear one after another. onShowUpdate builds the grid and
 * hides the two navigation buttons, and OnEnable starts the staggered reveal.
 * finishWorldPanelWasShown is set here, which also stops GameGUI from checking for world
 * completion. Going to a new world loads scene 1 with FINISHED_WORLD_NEW_MAP queued, and resuming
 * hands control back to the game.
 */
using UnityEngine;

public class FinishWorldGUI : TORVOROGridGuiPanelInterface
{
    public RapidShowScript btnLeft;
    public RapidShowScript btnRight;
    public RapidStartStopParticleScript particleConfeti;

    public static FinishWorldGUI create()
    {
        return create<FinishWorldGUI>("Panels/Game/FinishWorldUI", "FinishWorldUI");
    }

    public override void onShowUpdate()
    {
        WorldData wDat = GUtils.getWorldDataFor(PlayerController.world().worldPart);
        GC.game().setLevelAsPassed(wDat.ID);
        GC.get().saveConfig();
        int numberOfGoals = wDat.availableGoals.Length;
        this.createGridWith(numberOfGoals, false);
        this.updateGridToCount(numberOfGoals);
        this.updateGrid();
        updateCounters();
        btnLeft.gameObject.SetActive(false);
        btnLeft.reset(); 
        btnRight.gameObject.SetActive(false);
        btnRight.reset();
        PlayerController.world().finishWorldPanelWasShown = true;
        particleConfeti.stopParticles();
    }

    void OnEnable()
    {
        playAnimation(inAnimationName);
        WorldData wDat = GUtils.getWorldDataFor(PlayerController.world().worldPart);
        int numberOfGoals = wDat.availableGoals.Length;
        startPlayingAnimations(numberOfGoals);
    }

    void startPlayingAnimations(int numberOfGoals)
    {
        for (int i = 0; i < numberOfGoals; i++)
        {
            GameObject obj = getObjectAt(i);
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }
        updateGrid();

        // After an outer delay of 100, cell i appears at i * 500. Example: with three goals the
        // cells appear at 0, 500 and 1000, and the buttons fade in at 1500.
        TORVOROThread.onPostStart(this, 100, delegate
        {
            particleConfeti.playParticles();
            FactorySound.factory().playWinGame();
            for (int i = 0; i < numberOfGoals; i++)
            {
                // Copies i so that each delayed delegate keeps its own index rather than the
                // shared loop variable.
                int idxOfChild = i;
                TORVOROThread.onPostStart(this, idxOfChild * 500, delegate
                {
                    GameObject obj = getObjectAt(idxOfChild);
                    if (obj != null)
                    {
                        obj.SetActive(true);
                        var itemStats = obj.GetComponent<ItemStatsScript>();
                        itemStats.showButton();
                    }

                    // Only the last cell's timer schedules the buttons. With zero goals the loop
                    // never runs and the buttons stay hidden.
                    if (idxOfChild == numberOfGoals - 1)
                    {
                        TORVOROThread.onPostStart(this, 500, delegate
                        {
                            btnLeft.gameObject.SetActive(true);
                            btnRight.gameObject.SetActive(true);
                            btnLeft.playFadeIn();
                            btnRight.playFadeIn();
                        });
                    }
                });
            }
        });
    }

    protected override void OnCreateButton(GameObject newButton, int position)
    {
        ItemStatsScript iScri = newButton.GetComponent<ItemStatsScript>();
        iScri.initAs(position, this);
        // Cells start hidden, and startPlayingAnimations reveals them.
        iScri.gameObject.SetActive(false);
    }

    protected override void OnUpdateButton(GameObject updateButton, int position)
    {
        ItemStatsScript iScri = updateButton.GetComponent<ItemStatsScript>();
        iScri.refresh();
    }

    public void onClickedGoToNewWorld()
    {
        GC.get().needToOpenInCity = ToOpenInCityIds.FINISHED_WORLD_NEW_MAP;
        GC.get().onLoadScene(1, true);
    }

    public void onClickedResumeThisWorld()
    {
        UIController.getUI().resumeGame();        
    }

    public override void onHide()
    {
        particleConfeti.stopParticles();
        base.onHide();
    }
}
