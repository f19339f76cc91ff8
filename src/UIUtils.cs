/*
 * Tints UISprite backgrounds to show whether the player can afford something, using GUtils
 * affordability checks.
 */
using UnityEngine;

public class UIUtils
{
	public static void setGradient(UISprite background, bool isNormal, bool isAvailable)
	{
		// A null background is logged and left alone.
		if (background == null)
		{
			TORVOROBaseAbstract.e("Background for setGradient is null!");
			return;
		}
		// isNormal wins over isAvailable: it gives an all-white gradient. Otherwise the top turns
		// green when affordable and red when not, with a white bottom in every case.
		if (isNormal)
		{
			background.gradientBottom = Color.white;
			background.gradientTop = Color.white;
			background.applyGradient = true;
		}
		else if (isAvailable)
		{
			background.gradientBottom = Color.white;
			background.gradientTop = Color.green;
			background.applyGradient = true;
		}
		else
		{
			background.gradientBottom = Color.white;
			background.gradientTop = Color.red;
			background.applyGradient = true;
		}
	}

	public static void setGradient(UISprite background)
	{
		setGradient(background, true, false);
	}

	public static void setGradientDependingOnItem(UISprite background, long itemCost)
	{
		setGradient(background, false, GUtils.isAwailableForPlayerMoney(itemCost));
	}

	public static void setGradientDependingOnDiamonds(UISprite background, long itemCost)
	{
		setGradient(background, false, GUtils.isAwailableForPlayerDiamonds(itemCost));
	}

	public static void setGradientDependingOnWoods(UISprite background, long itemCost)
	{
		setGradient(background, false, GUtils.isAwailableForPlayerWood(itemCost));
	}

	/// <summary>
	/// Green only when both the diamond cost and the coin cost are affordable.
	/// </summary>
	public static void setGradientDependingOnDiamondsAndCoins(UISprite background, long diamondCost, long coinCost)
	{
		setGradient(background, false, GUtils.isAwailableForPlayerDiamonds(diamondCost) && GUtils.isAwailableForPlayerMoney(coinCost));
	}
}
