/*
 * Shows progress toward goal btnID of the world part in the current save: title, icon, experience
 * reward and a "current / needed" label. initButton and refresh build the label the same way.
 * refresh also switches the background gradient once the current value reaches the needed one.
 * Missing world or goal data ends either method with no change.
 */
using UnityEngine;

public class BtnWorldGoalCurrentValueScript : TORVOROButtonBaseScript 
{
	public UI2DSprite icoSprite;
	public UILabel lText;
	public UILabel lValue;
	public IcoValueScript rewardValue;

	UISprite backgroundMain;

	public override void onAwake ()
	{
		// Cached in onAwake; refresh needs it for the gradient.
		backgroundMain = GetComponent<UISprite>();
	}

	protected override void initButton () 
	{
		WorldData wData = GUtils.getWorldDataFor (PlayerController.world().worldPart);
		if (wData == null) {
			return;
		}
		
		GoalData data = wData.getGoalFor (btnID);
		if (data == null) {
			return;
		}
		
		rewardValue.initAs(GameIds.Ico_Exp, data.experience);
		
		// The experience reward is set up but kept hidden.
		rewardValue.gameObject.SetActive (false);

		lText.text = TextsUtils.getGoalTitle(data.getGoalValueAsID ());


		// Digger level goals add 1 to both sides, so a stored 2 of 4 reads 3 / 5.
		if (data.type == GameIds.Goal_Digger_Level) {
			lValue.text = string.Empty + (PlayerController.world().getGoalValueFor(data.getGoalValueAsID()) + 1) + " / " + (data.needValue + 1);
		}
		else if (data.type == GameIds.Goal_Dig_Deep) {
			// Depth goals add 1000 per world part, so in part 2 a stored depth of 150 of 300 reads
			// 2150 / 2300.
			int depthOffset = PlayerController.world().worldPart * 1000;
			lValue.text = string.Empty + (PlayerController.world().getGoalValueFor(data.getGoalValueAsID()) + depthOffset) + " / " + (data.needValue + depthOffset);
		}
		else {
			lValue.text = string.Empty + (PlayerController.world().getGoalValueFor(data.getGoalValueAsID())) + " / " + data.needValue;
		}

		icoSprite.sprite2D = GlobalSprites.factory().getGoalItems((int) data.type);

		refresh ();
	}

	public override void refresh () 
	{
		WorldData wData = GUtils.getWorldDataFor (PlayerController.world().worldPart);
		if (wData == null) {
			return;
		}
		
		GoalData data = wData.getGoalFor (btnID);
		if (data == null) {
			return;
		}

		// Same label rules as initButton; change both together.
		if (data.type == GameIds.Goal_Digger_Level) {
			lValue.text = string.Empty + (PlayerController.world().getGoalValueFor(data.getGoalValueAsID()) + 1) + " / " + (data.needValue + 1);
		}
		else if (data.type == GameIds.Goal_Dig_Deep) {
			int depthOffset = PlayerController.world().worldPart * 1000;
			lValue.text = string.Empty + (PlayerController.world().getGoalValueFor(data.getGoalValueAsID()) + depthOffset) + " / " + (data.needValue + depthOffset);
		}
		else {
			lValue.text = string.Empty + (PlayerController.world().getGoalValueFor(data.getGoalValueAsID())) + " / " + data.needValue;
		}

		// The comparison uses raw stored values, without the display offsets.
		if (PlayerController.world().getGoalValueFor(data.getGoalValueAsID()) >= data.needValue) {
			UIUtils.setGradient(backgroundMain, false, true);
		}
		else {
			UIUtils.setGradient(backgroundMain, false, false);
		}
	}

	public override void onShowTooltip () 
	{
		WorldData wData = GUtils.getWorldDataFor (PlayerController.world().worldPart);
		if (wData == null) {
			return;
		}

		DialogUtils.showTooltip (TextsUtils.showGoalText(wData.getGoalFor(btnID)));
	}
}
