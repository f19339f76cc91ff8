/// <summary>
/// Panel loaded from the Panels/Game/BackpackUI prefab, with no behavior of its own.
/// </summary>
public class GameBackpackUI : RapidPanel
{
    public static GameBackpackUI create()
    {
        return create<GameBackpackUI>("Panels/Game/BackpackUI", "BackpackUI");
    }
}
