/// <summary>
/// Panel for the in-game user prefab.
/// </summary>
public class GameUserUI : RapidPanel
{
    public static GameUserUI create()
    {
        return create<GameUserUI>("Panels/Game/UserUI", "UserUI");
    }
}
