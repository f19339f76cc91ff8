/*
 * Drives one in-game action slot, chosen by posActionId. It shows an add button when the slot is
 * empty, the action icon and remaining count when it is filled, and a shrinking cooldown overlay
 * after the action runs. customUpdate polls the slot and enables or disables the button, while
 * startRefreshing, onTimerUpdate and onTimerEnd own the button during a cooldown. Opening the add
 * dialog pauses the game through Time.timeScale until the dialog's delegate resumes it.
 */
using UnityEngine;

public class BtnInGameActionScript : TORVOROCustomTimeRefreshScript
{
    public short posActionId = 0;
    public UILabel tvCount;

    public UI2DSprite icoAction;
    public UISprite icoRefreshable;

    private UIButton btnInside;
    private TORVOROButton btnTORVOROInside;
    public UIButton btnAddAction;

    private Player player;
    /// <summary>
    /// Length of the current cooldown as returned by getActionRefreshTime; onTimerUpdate divides by
    /// it to get the overlay fill.
    /// </summary>
    private float timeNeedToRestart;

    /// <summary>
    /// Last action seen in the slot. A mismatch with the current one tells updateActionVisibility
    /// that the slot was just filled or changed.
    /// </summary>
    private GameIds prevActionItem = GameIds.ActionNone;

    private void Awake()
    {
        btnTORVOROInside = GetComponent<TORVOROButton>();
        btnInside = GetComponent<UIButton>();

        // EventDelegate finds the handlers by method name, so renaming onClickRunAction or
        // onClickAddAction breaks these hooks.
        btnInside.onClick.Add(new EventDelegate(this, "onClickRunAction"));
        btnAddAction.onClick.Add(new EventDelegate(this, "onClickAddAction"));

        btnAddAction.gameObject.SetActive(false);

        // Polling rate for customUpdate, set before the first forceUpdate.
        updateNumberPerSecond = 20f;
        forceUpdate();
    }

    void onClickRunAction()
    {
        // The cooldown starts only when the action actually played; a refused action leaves the
        // slot usable.
        bool isAnimPlayed = GUtils.executeActionWithId(PlayerController.@get().getActiveUserActionForPos(posActionId));

        if (isAnimPlayed)
        {
            GC.@get().refreshCounters();
            startRefreshing();
        }
    }

    void onClickAddAction()
    {
        BackpackActionsChangeGUI backpackActionsChangeGUI = TORVORODialog.CreateViewAsDialog<BackpackActionsChangeGUI>("Prefab/Dialogs/DialogActionUI");
        backpackActionsChangeGUI.positionOfButton = posActionId;
        backpackActionsChangeGUI.setDelegate((int dialogId, TORVORODialogButtonType btnTypeDial) =>
        {
            forceUpdate();
            // The game is paused while the dialog is open and resumed here once it reports back,
            // after the slot has been redrawn.
            Time.timeScale = 1;
        });

        Time.timeScale = 0;

        backpackActionsChangeGUI.onShow();
    }

    public override void customUpdate()
    {
        if (PlayerController.@get() == null || GameSC.@get() == null)
        {
            return;
        }

        if (player == null)
        {
            player = InGameController.getPlayer();
        }

        updateActionVisibility();
    }

    public override void onUpdate()
    {
        updateTimer();
    }

    private void updateActionVisibility()
    {
        GameIds actionId = PlayerController.@get().getActiveUserActionForPos(posActionId);

        // CHECK IF THE ICO NOT ADDED AS TEMP FOR ACTION //
        if (actionId == GameIds.ActionNone)
        {
            // Resetting to ActionNone makes the next real action differ from it, so the
            // filled-slot branch below runs when an action is assigned.
            prevActionItem = actionId;

            if (!btnAddAction.isActiveAndEnabled)
            {
                btnAddAction.gameObject.SetActive(true);
                btnInside.gameObject.GetComponent<BoxCollider>().enabled = false;
                btnInside.SetState (UIButtonColor.State.Disabled, true);
            }

            if (icoAction.isActiveAndEnabled)
            {
                stopTimer();
                tvCount.gameObject.SetActive(false);
                icoAction.gameObject.SetActive(false);
                icoRefreshable.gameObject.SetActive(false);
            }

            return;
        }

        // PREV NOW WAS ADD ACTION
        if (prevActionItem != actionId)
        {
            // For a newly assigned action, the slot shows the icon and count and starts a cooldown
            // at once.
            prevActionItem = actionId;

            btnAddAction.gameObject.SetActive(false);
            tvCount.gameObject.SetActive(true);
            icoAction.gameObject.SetActive(true);
            btnInside.gameObject.GetComponent<BoxCollider>().enabled = true;

            tvCount.text = "" + PlayerController.@get().getNumberOfActionsForActiveUserActionForPos(posActionId);
            icoAction.sprite2D = GlobalSprites.factory().getActionItem((int)prevActionItem);

            startRefreshing();
            return;
        }

        int ActionInSlotCount = PlayerController.@get().getNumberOfActionsForActiveUserActionForPos(posActionId);

        tvCount.text = "" + ActionInSlotCount;
        bool customConditionFlag = GUtils.canPlayerMakeAnAction(player, actionId);

        // The button is disabled when the slot is empty or the player cannot act now. The guard
        // skips the work when the button is already in that state.
        if (ActionInSlotCount <= 0 || customConditionFlag == false) {
            if (!btnInside.enabled && btnInside.state == UIButtonColor.State.Disabled && !btnTORVOROInside.enabled) {
                return;
            }
            btnInside.enabled = false;
            btnInside.SetState (UIButtonColor.State.Disabled, true);
            btnTORVOROInside.enabled = false;

        } else {
            
            // During a cooldown the refresh overlay shows and onTimerEnd enables the slot.
            if (icoRefreshable.gameObject.activeSelf || (btnInside.enabled && btnInside.state == UIButtonColor.State.Normal && btnTORVOROInside.enabled)) {
                return;
            }

            btnInside.enabled = true;
            btnInside.SetState (UIButtonColor.State.Normal, true);
            btnTORVOROInside.enabled = true;
        }
    }

    private void startRefreshing()
    {
        stopTimer();

        btnInside.enabled = false;
        btnInside.SetState(UIButtonColor.State.Disabled, true);
        btnTORVOROInside.enabled = false;
        icoRefreshable.gameObject.SetActive(true);

        icoRefreshable.fillAmount = 1f;

        timeNeedToRestart = PlayerController.@get().getActionRefreshTime(prevActionItem);

        // A refresh time of 0 or less skips the timer and ends the cooldown immediately.
        if (timeNeedToRestart <= 0f) {
            onTimerUpdate(0f);
            onTimerEnd();
            return;
        }

        startTimer(timeNeedToRestart);
    }

    protected override void onTimerEnd()
    {
        btnInside.enabled = true;
        btnInside.SetState(UIButtonColor.State.Normal, true);
        btnTORVOROInside.enabled = true;

        icoRefreshable.fillAmount = 0f;
        icoRefreshable.gameObject.SetActive(false);

        // After the cooldown, the button stays disabled if no uses remain in the slot.
        int ActionInSlotCount = PlayerController.@get().getNumberOfActionsForActiveUserActionForPos(posActionId);

        if (ActionInSlotCount <= 0)
        {
            btnInside.enabled = false;
            btnInside.SetState (UIButtonColor.State.Disabled, true);
            btnTORVOROInside.enabled = false;
        }
    }

    protected override void onTimerUpdate(float toEnd)
    {
        // The fill scales toEnd by 1000 against the cooldown length: with timeNeedToRestart 3000
        // and toEnd 1.5, the overlay is half full.
        icoRefreshable.fillAmount = (toEnd * 1000) / timeNeedToRestart;
    }
}
