// Stand-in for Stan's Assets Google Analytics client (SA.Analytics.Google): keeps the hit being built; Send reaches no server.
namespace SA.Analytics.Google
{
	public enum HitType
	{
		Event
	}

	public class Client
	{
		public HitType hitType;
		public string eventCategory;
		public string eventAction;
		public string eventLabel;
		public int eventValue;

		public void CreateHit(HitType type)
		{
			hitType = type;
			eventCategory = null;
			eventAction = null;
			eventLabel = null;
			eventValue = 0;
		}

		public void SetEventCategory(string category)
		{
			eventCategory = category;
		}

		public void SetEventAction(string action)
		{
			eventAction = action;
		}

		public void SetEventLabel(string label)
		{
			eventLabel = label;
		}

		public void SetEventValue(int value)
		{
			eventValue = value;
		}

		/// <summary>
		/// The real client sends the built hit to Google Analytics here; this stub's body is empty,
		/// so nothing leaves the game.
		/// </summary>
		public void Send()
		{
		}
	}

	public static class Manager
	{
		public static Client Client { get; } = new Client();
	}
}
