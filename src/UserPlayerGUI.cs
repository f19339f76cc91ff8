/// <summary>
/// The player's own panel in the city.
/// </summary>
public class UserPlayerGUI : RapidPanel
{
	public static UserPlayerGUI create()
	{
		return create<UserPlayerGUI>("Panels/City/UserPlayerUI", "UserPlayerUI");
	}
}
