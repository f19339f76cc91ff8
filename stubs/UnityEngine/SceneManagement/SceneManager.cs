// Stand-in for the Unity engine's SceneManager: a builder per build index; loading destroys what is not kept and runs the builder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public int buildIndex;
		public string name;
	}

	public static class SceneManager
	{
		private static readonly Dictionary<int, KeyValuePair<string, Action>> builders = new Dictionary<int, KeyValuePair<string, Action>>();
		private static Scene active = new Scene { buildIndex = -1, name = string.Empty };
		private static int pending = -1;
		private static AsyncOperation pendingOperation;

		public static void setBuilder(int buildIndex, string name, Action build)
		{
			builders[buildIndex] = new KeyValuePair<string, Action>(name, build);
		}

		public static Scene GetActiveScene()
		{
			return active;
		}

		/// <summary>
		/// The mode is ignored, so an additive load still destroys everything not kept, unlike
		/// Unity, which keeps the open scenes for LoadSceneMode.Additive.
		/// </summary>
		public static void LoadScene(int buildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			pending = buildIndex;
			pendingOperation = new AsyncOperation();
		}

		public static AsyncOperation LoadSceneAsync(int buildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			LoadScene(buildIndex, mode);
			return pendingOperation;
		}

		internal static void reset()
		{
			active = new Scene { buildIndex = -1, name = string.Empty };
			pending = -1;
		}

		internal static void loadPending()
		{
			if (pending < 0) {
				return;
			}
			int index = pending;
			AsyncOperation operation = pendingOperation;
			pending = -1;
			KeyValuePair<string, Action> builder;
			if (!builders.TryGetValue(index, out builder)) {
				throw new ArgumentException("Scene with build index " + index + " is not in the build");
			}
			Engine.destroyAllButKept();
			active = new Scene { buildIndex = index, name = builder.Key };
			Debug.Log("Loaded scene " + index + " (" + builder.Key + ")");
			Engine.buildScene(builder.Value);
			operation.isDone = true;
		}
	}
}
