/*
 * Fills and shows a tooltip for one mineral type: the static entry point creates the tooltip view
 * from its prefab, and showForMineral sets the sprite and text and then displays it. Name, price
 * and depth show only when the mineral's achievement is unlocked in the current world; otherwise
 * each shows the uppercase unknown text.
 */
using UnityEngine;

public class MineralsTooltip : TORVOROToolTipInterface {
	
	
	public UI2DSprite mineralSprite;
	public UILabel lName;
	public UILabel lPrice;
	public UILabel lDeep;
	public UILabel lWorld;
	
	public static MineralsTooltip showMineralTooltip(MineralType minType)
	{
		MineralsTooltip tooltipCustom = TORVORODialog.CreateViewAsTooltip<MineralsTooltip>("Prefab/tooltipForMinerals");
		tooltipCustom.showForMineral(minType);
		return tooltipCustom;
	}
	
	public void showForMineral(MineralType minType)
	{
		// Types below Mineral_Treasure_0 count as earth minerals; this flag is used only by the
		// fallback sprite lookup.
		bool isEarth = ((int)minType) < (int)MineralType.Mineral_Treasure_0;
		
		if(FactoryWorldEarthSprite.factory() != null)
		{
			// The world-earth sprite factory is preferred when it exists; otherwise the sprite
			// comes from the general factory with the earth flag and world id.
			mineralSprite.sprite2D = FactoryWorldEarthSprite.factory().getMineral((byte)minType);
		}else
		{
			mineralSprite.sprite2D = FactorySprite.factory().getMineralSprite(isEarth, (byte)minType, GC.get().worldID);
		}
		
		if (AchievementsUtils.isAchievementUnlocked (GC.get ().worldID, minType))
		{
			lName.text = TextsUtils.getMineralName((byte)minType, GC.get().worldID);
			lPrice.text = TORVOROLoc.Get("global_price")+": "+GUtils.getMineralValueFor((byte)minType, GC.get().worldID);
			// The depth shown is the mineral's own enum number.
			lDeep.text = TORVOROLoc.Get("global_deep")+": "+((int)minType);
		}else {
			lName.text = TORVOROLoc.Get("global_unknown").ToUpper();
			lPrice.text = TORVOROLoc.Get("global_price")+": "+TORVOROLoc.Get("global_unknown").ToUpper();
			lDeep.text = TORVOROLoc.Get("global_deep")+": "+TORVOROLoc.Get("global_unknown").ToUpper();
		}
		
		lWorld.text = string.Empty;
		
		// onShow runs last so the tooltip appears with every field already filled.
		onShow();
	}
	
}
