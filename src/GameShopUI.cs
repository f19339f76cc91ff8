/// <summary>
/// Panel for the in-game shop prefab.
/// </summary>
public class GameShopUI : RapidPanel
{
    public static GameShopUI create()
    {
        return create<GameShopUI>("Panels/Game/ShopUI", "ShopUI");
    }
}
