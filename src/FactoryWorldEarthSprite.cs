/*
 * Serves world sprites from five inspector-filled arrays through index getters that all go through
 * the inherited checkAndReturn. Named shortcuts fix slots of the special-treasure array. The first
 * instance to run Awake becomes the static instance returned by factory(), and later ones destroy
 * their own GameObject.
 */
using UnityEngine;

public class FactoryWorldEarthSprite : TORVOROFactorySprites
{
	public Sprite[] worldMinerals;

	public Sprite[] worldSpecials;

	public Sprite[] worldGrounds;

	public Sprite[] worldTreasures;

	public Sprite[] worldSpecialTreasures;

	protected static FactoryWorldEarthSprite _world = null;

	protected override void onAwake ()
	{
	}

	public Sprite getGround (int spritePos)
	{
		return checkAndReturn (worldGrounds, spritePos);
	}

	public Sprite getTreasure (int spritePos)
	{
		return checkAndReturn (worldTreasures, spritePos);
	}

	public Sprite getSpecialTreasure (int spritePos)
	{
		return checkAndReturn (worldSpecialTreasures, spritePos);
	}

	public Sprite getSpecial (int spritePos)
	{
		return checkAndReturn (worldSpecials, spritePos);
	}

	public Sprite getMineral (int spritePos)
	{
		return checkAndReturn (worldMinerals, spritePos);
	}

	/// <summary>
	/// Fixed worldSpecialTreasures slots: 0 diamond, 1 pills, 2 wood, 3 fuel, 5 puzzle, 6 money.
	/// </summary>
	public Sprite getDiamond ()
	{
		return getSpecialTreasure (0);
	}

	public Sprite getMoney ()
	{
		return getSpecialTreasure (6);
	}

	public Sprite getFuel ()
	{
		return getSpecialTreasure (3);
	}

	public Sprite getWood ()
	{
		return getSpecialTreasure (2);
	}

	public Sprite getPills ()
	{
		return getSpecialTreasure (1);
	}

	public Sprite getPuzzle ()
	{
		return getSpecialTreasure (5);
	}

	/// <summary>
	/// Returns null until an instance's Awake has run.
	/// </summary>
	public static FactoryWorldEarthSprite factory ()
	{
		return _world;
	}

	/// <summary>
	/// Only registers the singleton; it neither calls onAwake nor keeps the object across scene
	/// loads.
	/// </summary>
	void Awake ()
	{
		// Setup the singleton
		if (_world == null) {
			_world = this;
			d("====== Creating " + GetType().Name + " instance =====");
		} else if (_world != this) {
			Destroy (gameObject);
			return;
		}
	}
}
