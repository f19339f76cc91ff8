/*
 * Shows one goal of the current world part: its icon, the world's progress value, and a passed
 * marker when the player has finished it. refresh reruns initButton, and the tooltip shows the
 * goal text.
 */
using UnityEngine;

public class ItemStatsScript : TORVOROButtonBaseScript {
    public UI2DSprite icoSprite;
    public UILabel tvCount;
    public GameObject isPassedObj;
    private Animator btnAnimator;

    public override void onAwake()
    {
        btnAnimator = GetComponent<Animator>();
    }

    protected override void initButton() {
        GoalData goalData = GameData.getGoalFor(btnID, PlayerController.world().worldPart);

        // Goal values are indexed by goal type minus 100, so a goal type of 105 reads index 5.
        tvCount.text = "" + PlayerController.world().getGoalValueFor((int)goalData.type - 100);
        icoSprite.sprite2D = GlobalSprites.factory().getGoalItems((int)goalData.type);

        if (PlayerController.@get().isFinishedGoalFor(btnID))
        {
            isPassedObj.SetActive(true);
        } else
        {
            isPassedObj.SetActive (false);
        }
    }

    public override void refresh ()
    {
        initButton();
    }

    public void showButton() {
        btnAnimator.Play("ShowButtonAnim", 0, 0f);
    }

    public override void onShowTooltip()
    {
        GoalData goalData = GameData.getGoalFor(btnID, PlayerController.world().worldPart);

        DialogUtils.showTooltip(TextsUtils.showGoalText(goalData));
    }
}
