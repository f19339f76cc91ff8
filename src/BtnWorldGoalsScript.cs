/*
 * Lists goal btnID of the world part selected in the ChoosePlayerAndMapGUI parent, showing its
 * title, target value and icon. updateActiveValue lets the caller set or clear a second label.
 */
using UnityEngine;

public class BtnWorldGoalsScript : TORVOROButtonBaseScript
{
	public UI2DSprite icoSprite;
	public UILabel lText;
	public UILabel lValue;
	
	public UILabel lActiveValue;

	protected override void initButton()
	{
		ChoosePlayerAndMapGUI cGUI = (ChoosePlayerAndMapGUI) parentUI;
		
		if (cGUI == null) {
			return;
		}
		
		WorldData wData = GUtils.getWorldDataFor(cGUI.getSelectedWorldPart());
		if (wData == null) {
			return;
		}
		
		GoalData data = wData.getGoalFor(btnID);
		if (data == null) {
			return;
		}
		
		// Goal titles are looked up by the goal type minus 100.
		lText.text = TextsUtils.getGoalTitle((int) data.type - 100);

		// Digger levels show one higher than stored; depth targets add 1000 per selected part, so
		// in part 1 a target of 200 shows 1200.
		if (data.type == GameIds.Goal_Digger_Level) {
			lValue.text = string.Empty + (data.needValue + 1);
		}
		else if (data.type == GameIds.Goal_Dig_Deep) {
			int depthOffset = cGUI.getSelectedWorldPart() * 1000;
			lValue.text = string.Empty + (data.needValue + depthOffset);
		}
		else {
			lValue.text = string.Empty + data.needValue;
		}

		icoSprite.sprite2D = GlobalSprites.factory().getGoalItems((int) data.type);
	}
	
	public void updateActiveValue(string value = null)
	{
		// Calling with no argument or null clears the label.
		if (value == null) {
			lActiveValue.text = string.Empty;
			return;
		}
		
		lActiveValue.text = value;
	}

	public override void onShowTooltip()
	{
		ChoosePlayerAndMapGUI cGUI = (ChoosePlayerAndMapGUI) parentUI;
		WorldData wData = GUtils.getWorldDataFor(cGUI.getSelectedWorldPart());
		if (wData == null) {
			return;
		}
		
		DialogUtils.showTooltip(TextsUtils.showGoalText(wData.getGoalFor(btnID)));
	}
}
