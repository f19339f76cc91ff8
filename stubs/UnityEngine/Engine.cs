// Stand-in for the Unity engine's player loop: the messages found by name, the 2D physics step after FixedUpdate, coroutines,
// Invoke, destruction at the end of a frame and the lookups. Engine is the stand-in's own driver, used by the start program and the tests to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator root;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public float until;
			public Coroutine handle = new Coroutine();
		}

		private class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
		}

		private const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly List<Timer> timers = new List<Timer>();
		private static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static int building;
		private static List<GameObject> sceneRoots;

		private static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static int exceptionCount;
		public static bool quitRequested;
		public static bool realTime;

		public static void reset()
		{
			foreach (GameObject go in objects.ToArray()) {
				go.destroyed = true;
				foreach (Component c in go.components) {
					c.destroyed = true;
				}
			}
			objects.Clear();
			routines.Clear();
			timers.Clear();
			toDestroy.Clear();
			building = 0;
			exceptionCount = 0;
			quitRequested = false;
			Input.setTouches();
			Time.reset();
			Resources.clearCache();
			SceneManager.reset();
			Physics2D.reset();
		}

		public static void runFrame()
		{
			if (realTime) {
				int wait = (int)(Time.STEP * 1000 - clock.ElapsedMilliseconds);
				if (wait > 0) {
					System.Threading.Thread.Sleep(wait);
				}
				clock.Restart();
			}
			SceneManager.loadPending();
			Time.step();
			foreach (Component c in components()) {
				if (!c.started && c.awoken && c is MonoBehaviour m && m.isActiveAndEnabled && !m.destroyed && !queued(c)) {
					c.started = true;
					object r = callMessage(c, "Start", null);
					if (r is IEnumerator e) {
						startCoroutine(m, e);
					}
				}
			}
			// FixedUpdate and the physics step run exactly once per frame here, while Unity runs
			// them zero or more times a frame to keep pace with its fixed timestep.
			sendToActive("FixedUpdate");
			Physics2D.step(components());
			sendToActive("Update");
			runTimers();
			runRoutines();
			sendToActive("LateUpdate");
			destroyQueued();
		}

		// The application's end, as the engine ends it: every object hears OnApplicationQuit, then the preferences are written.
		public static void quit()
		{
			sendToAll("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void sendToAll(string message, object value = null)
		{
			foreach (Component c in components()) {
				if (c.awoken && !c.destroyed) {
					callMessage(c, message, value);
				}
			}
		}

		private static void sendToActive(string message)
		{
			foreach (Component c in components()) {
				if (c.started && c is MonoBehaviour m && !m.destroyed && m.isActiveAndEnabled) {
					callMessage(c, message, null);
				}
			}
		}

		private static List<Component> components()
		{
			List<Component> all = new List<Component>();
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed) {
					all.AddRange(go.components);
				}
			}
			return all;
		}

		internal static void register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void unregister(GameObject go)
		{
			objects.Remove(go);
		}

		private static MethodInfo findMethod(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) {
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo mi in t.GetMethods(ALL | BindingFlags.DeclaredOnly)) {
					if (mi.Name == name && mi.GetParameters().Length == args && !mi.IsGenericMethod) {
						found = mi;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		internal static object callMessage(Component c, string message, object value)
		{
			MethodInfo mi = findMethod(c.GetType(), message, 0);
			object[] args = null;
			if (mi == null) {
				mi = findMethod(c.GetType(), message, 1);
				args = new object[] { value };
			}
			if (mi == null) {
				return null;
			}
			try {
				return mi.Invoke(c, args);
			} catch (TargetInvocationException ex) {
				Debug.LogException(ex.InnerException);
				return null;
			}
		}

		internal static object invokeByName(MonoBehaviour m, string method)
		{
			return callMessage(m, method, null);
		}

		internal static void added(Component c)
		{
			if (building > 0 || !c.gameObject.activeInHierarchy) {
				return;
			}
			wake(c);
		}

		private static void wake(Component c)
		{
			if (!c.awoken) {
				c.awoken = true;
				callMessage(c, "Awake", null);
			}
			if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) {
				callMessage(c, "OnEnable", null);
			}
		}

		internal static void activeChanged(GameObject go, bool nowActive)
		{
			if (building > 0 || go.destroyed) {
				return;
			}
			if (nowActive) {
				wakeTree(go);
			} else {
				sleepTree(go);
			}
		}

		private static void wakeTree(GameObject go)
		{
			if (!go.activeSelf || go.destroyed) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				if (!c.destroyed && go.activeInHierarchy) {
					wake(c);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				wakeTree(child.gameObject);
			}
		}

		private static void sleepTree(GameObject go)
		{
			if (!go.activeSelf) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				if (c.awoken && c is Behaviour b && b.enabled) {
					callMessage(c, "OnDisable", null);
				}
				if (c is MonoBehaviour m) {
					stopCoroutines(m);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				sleepTree(child.gameObject);
			}
		}

		internal static void enabledChanged(Behaviour b, bool value)
		{
			if (b.awoken && b.gameObject.activeInHierarchy) {
				callMessage(b, value ? "OnEnable" : "OnDisable", null);
			}
		}

		public static GameObject spawn(string name, params string[] prefabLines)
		{
			building++;
			GameObject go = new GameObject(name);
			Prefabs.build(go, prefabLines);
			if (sceneRoots != null) {
				sceneRoots.Add(go);
				building--;
			} else {
				Prefabs.fillTree(go, 0);
				building--;
				activeChanged(go, true);
			}
			return go;
		}

		internal static void buildScene(Action builder)
		{
			sceneRoots = new List<GameObject>();
			building++;
			List<GameObject> roots;
			try {
				builder();
				roots = sceneRoots;
				sceneRoots = null;
				foreach (GameObject go in roots) {
					Prefabs.fillTree(go, 0);
				}
			} finally {
				sceneRoots = null;
				building--;
			}
			foreach (GameObject go in roots) {
				activeChanged(go, true);
			}
		}

		internal static Object instantiate(Object original, Transform parent)
		{
			if (original == null) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			building++;
			GameObject copy = Prefabs.cloneTree(source, map);
			copy.name = source.name + "(Clone)";
			if (parent != null) {
				copy.transform.SetParent(parent, false);
			}
			building--;
			if (copy.activeInHierarchy) {
				wakeTree(copy);
			}
			return map[original];
		}

		internal static IEnumerable<Object> findObjects(Type type)
		{
			foreach (GameObject go in objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) {
					continue;
				}
				if (type.IsInstanceOfType(go)) {
					yield return go;
				}
				foreach (Component c in go.components.ToArray()) {
					if (!c.destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) {
						yield return c;
					}
				}
			}
		}

		internal static GameObject find(string path)
		{
			string[] parts = path.TrimStart('/').Split(new char[] { '/' }, 2);
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy) {
					if (parts.Length == 1) {
						return go;
					}
					Transform t = go.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) {
						return t.gameObject;
					}
				}
			}
			if (parts.Length == 1) {
				foreach (GameObject go in objects.ToArray()) {
					if (!go.destroyed && go.name == path && go.activeInHierarchy) {
						return go;
					}
				}
			}
			return null;
		}

		internal static void destroy(Object obj, float delay)
		{
			if (!ReferenceEquals(obj, null) && !obj.destroyed) {
				toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			}
		}

		private static bool queued(Component c)
		{
			foreach (KeyValuePair<Object, float> pair in toDestroy) {
				if (pair.Value <= Time.time && (pair.Key == c || pair.Key is GameObject go && c.transform.IsChildOf(go.transform))) {
					return true;
				}
			}
			return false;
		}

		private static void destroyQueued()
		{
			foreach (KeyValuePair<Object, float> pair in toDestroy.ToArray()) {
				if (pair.Value <= Time.time) {
					toDestroy.Remove(pair);
					destroyNow(pair.Key);
				}
			}
		}

		internal static void destroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) {
				return;
			}
			if (obj is GameObject go) {
				destroyTree(go);
				if (go.transform.parent != null) {
					go.transform.parent.children.Remove(go.transform);
				}
			} else if (obj is Component c) {
				destroyComponent(c);
				c.gameObject.components.Remove(c);
			} else {
				obj.destroyed = true;
			}
		}

		private static void destroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) {
				destroyTree(child.gameObject);
			}
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray()) {
				if (active && c.awoken && c is Behaviour b && b.enabled) {
					callMessage(c, "OnDisable", null);
				}
			}
			foreach (Component c in go.components.ToArray()) {
				destroyComponent(c);
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		private static void destroyComponent(Component c)
		{
			if (c.destroyed) {
				return;
			}
			if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy && !c.gameObject.destroyed) {
				callMessage(c, "OnDisable", null);
			}
			if (c.awoken) {
				callMessage(c, "OnDestroy", null);
			}
			if (c is MonoBehaviour m) {
				stopCoroutines(m);
				cancelInvoke(m, null);
			}
			c.destroyed = true;
		}

		internal static void destroyAllButKept()
		{
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) {
					destroyNow(go);
				}
			}
		}

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner, root = routine };
			r.handle.owner = owner;
			r.stack.Push(routine);
			// An inactive owner silently gets a handle already marked done; Unity logs an error
			// that the coroutine couldn't be started.
			if (routine == null || !owner.gameObject.activeInHierarchy) {
				r.handle.done = true;
				return r.handle;
			}
			routines.Add(r);
			step(r);
			return r.handle;
		}

		internal static void stopCoroutine(MonoBehaviour owner, object routine)
		{
			foreach (Routine r in routines.ToArray()) {
				if (r.owner == owner && (r.handle == routine || r.root == routine)) {
					finish(r);
				}
			}
		}

		internal static void stopCoroutines(MonoBehaviour owner)
		{
			foreach (Routine r in routines.ToArray()) {
				if (ReferenceEquals(r.owner, owner)) {
					finish(r);
				}
			}
		}

		private static void finish(Routine r)
		{
			r.handle.done = true;
			routines.Remove(r);
		}

		private static void runRoutines()
		{
			foreach (Routine r in routines.ToArray()) {
				if (routines.Contains(r) && ready(r)) {
					step(r);
				}
			}
		}

		private static bool ready(Routine r)
		{
			if (r.wait is WaitForSeconds) {
				return Time.time >= r.until;
			}
			if (r.wait is Coroutine c) {
				return c.done;
			}
			if (r.wait is AsyncOperation op) {
				return op.isDone;
			}
			if (r.wait is CustomYieldInstruction y) {
				return !y.keepWaiting;
			}
			// Any other yielded value, null included, lets the coroutine go on in the next frame's
			// run; Unity resumes WaitForEndOfFrame at the end of the same frame and
			// WaitForFixedUpdate after the next physics step.
			return true;
		}

		private static void step(Routine r)
		{
			while (r.stack.Count > 0) {
				IEnumerator top = r.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception ex) {
					Debug.LogException(ex);
					finish(r);
					return;
				}
				if (!more) {
					r.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) {
					r.stack.Push(nested);
					continue;
				}
				r.wait = current;
				if (current is WaitForSeconds w) {
					r.until = Time.time + w.seconds;
				}
				return;
			}
			finish(r);
		}

		internal static void invoke(MonoBehaviour owner, string method, float time)
		{
			timers.Add(new Timer { owner = owner, method = method, at = Time.time + time });
		}

		internal static void cancelInvoke(MonoBehaviour owner, string method)
		{
			timers.RemoveAll(t => ReferenceEquals(t.owner, owner) && (method == null || t.method == method));
		}

		private static void runTimers()
		{
			foreach (Timer t in timers.ToArray()) {
				if (t.at > Time.time || !timers.Contains(t)) {
					continue;
				}
				if (t.owner.destroyed) {
					timers.Remove(t);
					continue;
				}
				timers.Remove(t);
				callMessage(t.owner, t.method, null);
			}
		}
	}
}
