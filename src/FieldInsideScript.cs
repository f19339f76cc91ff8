using UnityEngine;

/// <summary>
/// What a field shows inside: the mineral, treasure or ground sprite, the dig animation and the
/// field's actions object.
/// </summary>
public class FieldInsideScript : MonoBehaviour
{
	public SpriteRenderer fieldSprite;

	public FieldActionsScript fieldActions;

	private Animator digAnim;

	public void updateFieldMineral(MineralType minType, Field parent)
	{
		fieldActions.parent = parent;
		if (minType != MineralType.MineralDigging)
		{
			fieldSprite.sprite = getSpriteFor(minType);
		}
		fieldActions.gameObject.SetActive(true);
		fieldActions.setAs(minType);
	}

	public void checkActions(MineralType minType, int fieldX, int fieldY)
	{
		fieldActions.checkActions(minType, fieldX, fieldY);
	}

	public void digDown(float speed)
	{
		playDig("DigDown", speed);
	}

	public void digLeft(float speed)
	{
		playDig("DigLeft", speed);
	}

	public void digRight(float speed)
	{
		playDig("DigRight", speed);
	}

	public void stopDigging()
	{
		if (digAnim == null)
		{
			return;
		}
		digAnim.enabled = false;
	}

	private void playDig(string animName, float speed)
	{
		if (digAnim == null)
		{
			digAnim = GetComponent<Animator>();
		}
		if (digAnim == null)
		{
			return;
		}
		digAnim.enabled = true;
		digAnim.speed = speed;
		digAnim.Play(animName, 0, 0);
	}

	/// <summary>
	/// Minerals 0 to 30, treasures 31 to 45 and special treasures 46 to 51 have their own sprites;
	/// empty, passable and blown-up cells show nothing and everything else shows ground, which the
	/// field's component may change.
	/// </summary>
	private Sprite getSpriteFor(MineralType minType)
	{
		int id = (int)minType;
		if (id <= (int)MineralType.Mineral_30)
		{
			return FactoryWorldEarthSprite.factory().getMineral(id);
		}
		if (id <= (int)MineralType.Mineral_Treasure_14)
		{
			return FactoryWorldEarthSprite.factory().getTreasure(id - (int)MineralType.Mineral_Treasure_0);
		}
		if (id <= (int)MineralType.Mineral_Special_Treasure_6)
		{
			return FactoryWorldEarthSprite.factory().getSpecialTreasure(id - (int)MineralType.Mineral_Special_Treasure_1);
		}
		if (minType == MineralType.MineralEmpty || minType == MineralType.MineralBaseEmpty || minType == MineralType.MineralDeath
		    || (minType >= MineralType.MineralTeleport && minType <= MineralType.MineralMetalHolder)
		    || (minType >= MineralType.MineralDigging && minType <= MineralType.MineralExplosion2))
		{
			return null;
		}
		return FactoryWorldEarthSprite.factory().getGround(2);
	}
}
