/*
 * Shows one mission entry. Its name and description are picked from fixed text tables by btnID,
 * and its icon and target count come from the TORVOROTask passed to setTask. setTask has to be
 * called before initButton, because refresh hides the whole GameObject when no task is set. Clicks
 * go to the parent with id -1.
 */
using UnityEngine;

public class BtnMissionsScript : TORVOROButtonBaseScript 
{
	public UILabel lName;
	public UILabel lDesc;
	public UILabel lPercent;

	public UI2DSprite icoSprite;

	public IcoRewardScript[] rewards;

	public GameObject btnClaim;

	private TORVOROTask task;
	
	public void setTask(TORVOROTask newTask) 
	{
		task = newTask;
	}
	static string[] MISSION_NAMES = {"First Mineral Finder", "Good Finder"};
    
	static string[] MISSION_DESCRIPTIONS = {"Collect X minerals", "Achieve X deep", "Achieve X level", "Unlock X digger", "Find X mineral", "Achieve X level"};

	protected override void initButton () 
	{
		// The modulo keeps each index inside its table, so btnID 7 gives name 1 and description 1.
		lName.text = MISSION_NAMES[btnID % 2];
		lDesc.text = MISSION_DESCRIPTIONS[btnID % 6];

		btnClaim.SetActive(false);

		hideRewards();

		refresh ();
	}

	public override void refresh () 
	{
		if (task == null) {
			gameObject.SetActive(false);
			return;
		}
		icoSprite.sprite2D = FactoryWorldEarthSprite.factory().getMineral(task.taskWhatNeed);
		// Progress is shown as 0; only the target comes from the task.
		lPercent.text = "0 / " + task.taskHowMuch;
	}

	public override void onClickedButton () 
	{
		notifyParentWithId ( -1);
	}

	public override void onShowTooltip () 
	{
	}

	private void hideRewards () 
	{
		if (rewards == null) {
			return;
		}

		for (int b = 0; b < rewards.Length; b++) {
			if (rewards [b] != null && rewards [b].gameObject != null) {
				rewards [b].gameObject.SetActive (false);
			}
		}
	}

	private void showRewardAs (int pos, GameIds rewardType, long value) 
	{
		// Only a null array is guarded, so pos must be a valid index to a non-null slot.
		if (rewards == null) {
			return;
		}

		rewards [pos].gameObject.SetActive (true);

		rewards [pos].initAs (rewardType, value);
	}
}
