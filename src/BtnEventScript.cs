/*
 * Fills an event entry with a name built from btnID, a mineral icon and one coin reward.
 * initButton hides every reward slot and the claim button, then refresh shows slot 0 with 534
 * times btnID coins. Clicks go to the parent with id -1.
 */
using UnityEngine;

public class BtnEventScript : TORVOROButtonBaseScript 
{
	public UILabel lName;
	public UILabel lDesc;
	public UILabel lPercent;
	public UI2DSprite icoSprite;
	public IcoValueScript[] rewards;
	public GameObject btnClaim;

	protected override void initButton () 
	{
		lName.text = "BOMB " + btnID;
		lDesc.text = "DESC" + "\n" + "DESC";
		icoSprite.sprite2D = FactoryWorldEarthSprite.factory().getMineral(3);

		btnClaim.SetActive(false);
		
		hideRewards();

		refresh ();
	}

	public override void refresh () 
	{
		lPercent.text = "534/644";
		showRewardAs (0, 534 * btnID);

		btnClaim.SetActive(false);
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
			// Null slots and slots without a GameObject are skipped.
			if (rewards [b] != null && rewards [b].gameObject != null) {
				rewards [b].gameObject.SetActive (false);
			}
		}
	}

	private void showRewardAs (int pos, long value) 
	{
		// Only a null array is guarded, so pos must be a valid index into rewards.
		if (rewards == null) {
			return;
		}
		
		rewards [pos].gameObject.SetActive (true);
		
		rewards [pos].initAs (GameIds.Ico_Coins, value);
	}
}
