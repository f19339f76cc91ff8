/*
 * Shows one base build cost entry, btnID, for the current world part: it chooses an icon by cost
 * type, then refresh compares the player's stock with the needed amount. isEnought is the flag the
 * rest of the UI reads through isEnoughItems. The button hides itself for an unknown type or a
 * zero cost.
 */
using System;
using UnityEngine;

public class BtnNeedItemScript : TORVOROButtonBaseScript
{
	/// <summary>
	/// Its active state is the result of the last refresh, so isEnoughItems only reflects the stock
	/// after refresh has run.
	/// </summary>
	public GameObject isEnought;

	/// <summary>
	/// Set in initButton from baseBuildCost; refresh reads its type and needValue.
	/// </summary>
	private TypeValueData typeValueData;
	public UI2DSprite icoSprite;
	public UILabel lValue;

	protected override void initButton ()
	{
		WorldData worldData = GameData.getWorldPartFor (PlayerController.world ().worldPart);
		// With no world data or cost table, the entry and icon stay unset and refresh is not
		// called.
		if(worldData == null || worldData.baseBuildCost == null)
		{
			return;
		}
		typeValueData = worldData.baseBuildCost [btnID];
		
		if(typeValueData.type == GameIds.Ico_Diamonds)
		{
			icoSprite.sprite2D = FactoryWorldEarthSprite.factory().getDiamond();
		}else if (typeValueData.type == GameIds.Ico_Coins)
		{
			icoSprite.sprite2D = FactoryWorldEarthSprite.factory().getMoney();
		}else if (typeValueData.type == GameIds.Ico_Wood)
		{
			icoSprite.sprite2D = FactoryWorldEarthSprite.factory().getWood();
		}else if(typeValueData.type == GameIds.Ico_Pills)
		{
			icoSprite.sprite2D = FactoryWorldEarthSprite.factory().getPills();
		}else if(typeValueData.type >= 0 && (int)typeValueData.type <= 30)
		{
			icoSprite.sprite2D = FactoryWorldEarthSprite.factory().getMineral ((int)typeValueData.type);
		}
		
		refresh ();
	}

	public bool isEnoughItems ()
	{
		return isEnought.activeSelf;
	}

	public override void refresh ()
	{
		// Each branch below follows one pattern: when there is enough, the label shows the cost
		// alone; otherwise it shows "owned/cost". For example, 900 coins against 1500 gives
		// 900/1500, each part passed through formatMoney.
		long cost = typeValueData.needValue;
		
		if(typeValueData.type == GameIds.Ico_Diamonds)
		{
			if(GUtils.isAwailableForPlayerDiamonds(cost))
			{
				isEnought.SetActive(true);
				lValue.text = String.Empty+GUtils.formatMoney(cost);
			}
			else
			{
				isEnought.SetActive(false);
				lValue.text = String.Empty+GUtils.formatMoney(GC.game().diamonds)+"/"+GUtils.formatMoney(cost);
			}
		}
		else if (typeValueData.type == GameIds.Ico_Coins)
		{
			if(GUtils.isAwailableForPlayerMoney (cost))
			{
				isEnought.SetActive(true);
				lValue.text = String.Empty+GUtils.formatMoney(cost);
			}
			else
			{
				isEnought.SetActive(false);
				lValue.text = String.Empty+GUtils.formatMoney(GC.game().money)+"/"+GUtils.formatMoney(cost);
			}
		}
		else if (typeValueData.type == GameIds.Ico_Wood)
		{
			if(GUtils.isAwailableForPlayerWood (cost))
			{
				isEnought.SetActive(true);
				lValue.text = String.Empty+GUtils.formatMoney(cost);
			}
			else
			{
				isEnought.SetActive(false);
				lValue.text = String.Empty+GUtils.formatMoney(GC.game().wood)+"/"+GUtils.formatMoney(cost);
			}
		}
		else if (typeValueData.type == GameIds.Ico_Pills)
		{
			if(GUtils.isAwailableForPlayerPills (cost))
			{
				isEnought.SetActive(true);
				lValue.text = String.Empty+GUtils.formatMoney(cost);
			}
			else
			{
				isEnought.SetActive(false);
				lValue.text = String.Empty+GUtils.formatMoney(GC.game().pills)+"/"+GUtils.formatMoney(cost);
			}
		}
		else if(typeValueData.type >= 0 && (int)typeValueData.type <= 30)
		{
			GameIds minType = typeValueData.type;
			// Minerals are counted from the player's backpack, not from a global currency field.
			int ownedCount = PlayerController.get().getMineralCountFor((int)minType);
			if(ownedCount >= cost)
			{
				isEnought.SetActive (true);
				lValue.text = String.Empty+GUtils.formatMoney(cost);
			}
			else
			{
				isEnought.SetActive (false);
				lValue.text = String.Empty+GUtils.formatMoney(ownedCount)+"/"+GUtils.formatMoney(cost);
			}
		}
		else
		{
			// Unknown cost types hide the button and skip the cost check below.
			TORVOROBaseAbstract.w ("Item doesn't exist - disable");
			gameObject.SetActive (false);
			return;
		}
		
		// A zero cost hides the button, and any other cost shows it.
		if (cost == 0)
		{
			gameObject.SetActive (false);
		}
		else
		{
			gameObject.SetActive (true);
		}
	}
}
