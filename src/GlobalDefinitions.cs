public class GlobalDefinitions
{
	/// <summary>
	/// Build indexes of the scenes.
	/// </summary>
	public enum GameLevels
	{
		Start = 0,
		City = 1,
		Game = 2,
		Map = 3,
	}
}
