// Stand-in for SA.Common.Pattern.Singleton<T> (Stan's Assets): one plain instance per type, made on first use.
namespace SA.Common.Pattern
{
	public abstract class Singleton<T> where T : Singleton<T>, new()
	{
		public static T Instance { get; } = new T();
	}
}
