/*
 * Provides UI sprites: currency and resource icons come from the inherited getSprite keyed by
 * GameIds values, while goal, action and navigation sprites come from arrays through
 * checkAndReturn with offset ids. rewardTypesToGlobalSprites maps a reward type to one of these.
 * The first instance to run Awake survives scene loads and is returned by factory(), and
 * duplicates destroy themselves.
 */
using UnityEngine;


public class GlobalSprites : TORVOROFactorySprites
{
	public Sprite[] goalItems;
	public Sprite[] gameItemActions;
	public Sprite[] navigationSprites;

	public Sprite unknownSprite;
	public Sprite lockSprite;

	public Sprite moneyCollection;

	/// <summary>
	/// Typed as the base class, so factory() casts it back.
	/// </summary>
	protected static TORVOROFactorySprites fac = null;

	protected override void onAwake ()
	{
	}

	public Sprite getNavigation (int spritePos)
	{
		return checkAndReturn (navigationSprites, spritePos);
	}

	public Sprite getGoalItems(int id) {
		// Goal ids start at 100, so id 103 reads goalItems[3].
		return checkAndReturn(goalItems, id - 100);
	}

	public Sprite getLock() {
		return lockSprite;
	}

	public Sprite getDiamond ()
	{
		return getSprite ((int)GameIds.Ico_Diamonds);
	}

	public Sprite getMoney ()
	{
		return getSprite ((int)GameIds.Ico_Coins);
	}

	public Sprite getMoneyCollection() {
		return moneyCollection;
	}

	public Sprite getFuel ()
	{
		return getSprite ((int)GameIds.Ico_Fuel);
	}

	public Sprite getLevel ()
	{
		return getSprite ((int)GameIds.Ico_Digger);
	}

	public Sprite getUnknown ()
	{
		return unknownSprite;
	}

	public Sprite getUpgrades ()
	{
		return getSprite ((int)GameIds.Ico_Upgrades);
	}

	public Sprite getWood ()
	{
		return getSprite ((int)GameIds.Ico_Wood);
	}

	public Sprite getPills () {
		return getSprite ((int)GameIds.Ico_Pills);
	}

	public Sprite getExp ()
	{
		return getSprite ((int)GameIds.Ico_Exp);
	}

	public Sprite getActionItem (int id)
	{
		// Ids from 200 up drop by 200, so 205 and 5 both read gameItemActions[5].
		if (id >= 200) {
			id = id - 200;
		}
		return checkAndReturn (gameItemActions, id);
	}

	public Sprite rewardTypesToGlobalSprites (int rewType)
	{
		// Coins give the collection sprite rather than getMoney's icon; unlisted types fall to
		// getActionItem.
		switch (rewType) {
		case (int)GameIds.Ico_Coins: //Coins
			return getMoneyCollection();
		case (int)GameIds.Ico_Diamonds: //Diamonds
			return getDiamond();
		case (int)GameIds.Ico_Pills: // Pills
			return getPills ();
		case (int)GameIds.Ico_Wood: // Wood
			return getWood ();
		case (int)GameIds.Ico_Life: // Life
			// Life uses the fixed getSprite index 49, not its GameIds value.
			return getSprite (49);
		case (int)GameIds.Ico_Fuel: // Fuel
			return getFuel ();
		case (int)GameIds.Ico_Exp: //Exp
			return getExp ();
		default: // Other events
			return getActionItem(rewType);
		}
	}

	public static GlobalSprites factory() {
		return (GlobalSprites)fac;
	}

	void Awake ()
	{
		// Setup the singleton
		if (fac == null) {
			fac = this;
			d ("====== Creating " + GetType ().Name + " instance =====");
		} else if (fac != this) {
			Destroy (gameObject);
			return;
		}
		
		// Only the kept instance reaches here.
		DontDestroyOnLoad (gameObject);
		onAwake ();
	}

}
