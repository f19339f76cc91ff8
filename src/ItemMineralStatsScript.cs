/*
 * Shows the mineral chosen by btnID for the current world part; refresh simply reruns initButton.
 */
using UnityEngine;

public class ItemMineralStatsScript : TORVOROButtonBaseScript
{
    public UI2DSprite icoSprite;
    public UILabel tvCount;

    protected override void initButton()
    {
        int mineralId = GameData.getMineralFor(PlayerController.world().worldPart, btnID);

        tvCount.text = "" + 23;
        icoSprite.sprite2D = FactoryWorldEarthSprite.factory().getMineral(mineralId);
    }

    public override void refresh ()
    {
        initButton();
    }

    public override void onShowTooltip ()
    {
        int mineralId = GameData.getMineralFor(PlayerController.world().worldPart, btnID);

        // The mineral id is narrowed to a byte before becoming a MineralType.
        MineralsTooltip.showMineralTooltip((MineralType)(byte)mineralId);
    }
}
