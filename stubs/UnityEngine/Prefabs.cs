// Stand-in for the Unity engine's prefabs: a prefab is a plain text file (components, 'field = path', 'field = N', and
// 'field = value' for a number, flag or enum, 'field = x y' for a vector, 'field = [Type or path, ...]' for blank or copied children,
// 'child name = Type, ...' for a named child, 'button name = Type.method, ...' for a wired button (a root component's field of that name
// takes the named child or button), 'tag = X', 'layer = Name', 'active = false'), inspector fields left null are filled with blank children,
// and Instantiate copies a tree as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Turns prefab text into a tree: load counts itself into Engine.building around build, then
	/// fillTree fills the inspector fields the text left null. Named children and buttons are built
	/// recursively, and their objects are put into a root component's field of the same name.
	/// Copying goes through cloneTree: cloneObject records every source object against its copy in
	/// the shared map, and only after the whole tree exists does remap point the copies' references
	/// at the copied objects.
	/// </summary>
	internal static class Prefabs
	{
		private const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private const int DEPTH = 2;

		internal static Type findType(string name)
		{
			if (typeof(Component).Assembly.GetType("UnityEngine." + name) != null) {
				return typeof(Component).Assembly.GetType("UnityEngine." + name);
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = a.GetType(name);
				if (t != null) {
					return t;
				}
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				foreach (AssemblyName reference in a.GetReferencedAssemblies()) {
					Type t = Assembly.Load(reference).GetType(name);
					if (t != null) {
						return t;
					}
				}
			}
			return null;
		}

		internal static GameObject load(string path, string file)
		{
			GameObject root = new GameObject(Path.GetFileName(path), true);
			Engine.building++;
			try {
				build(root, File.ReadAllLines(file));
			} finally {
				Engine.building--;
			}
			fillTree(root, 0);
			return root;
		}

		internal static void build(GameObject root, IEnumerable<string> lines)
		{
			string path = root.name;
			foreach (string raw in lines) {
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) {
					continue;
				}
				int eq = line.IndexOf('=');
				if (line.StartsWith("child ") && eq > 0) {
					GameObject named = new GameObject(line.Substring(6, eq - 6).Trim(), root.isAsset);
					named.namedChild = true;
					named.transform.SetParent(root.transform, false);
					build(named, line.Substring(eq + 1).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
					intoField(root, named);
					continue;
				}
				if (line.StartsWith("button ") && eq > 0) {
					button(root, line.Substring(7, eq - 7).Trim(), line.Substring(eq + 1).Split(','));
					continue;
				}
				if (eq < 0) {
					Type type = findType(line);
					if (type == null) {
						Debug.LogError("prefab " + path + ": no component " + line);
					} else {
						root.AddComponent(type);
					}
					continue;
				}
				string field = line.Substring(0, eq).Trim();
				string value = line.Substring(eq + 1).Trim();
				if (field == "tag") {
					root.tag = value;
					continue;
				}
				if (field == "layer") {
					root.layer = LayerMask.NameToLayer(value);
					continue;
				}
				if (field == "active") {
					root.SetActive(bool.Parse(value));
					continue;
				}
				foreach (Component c in root.components) {
					FieldInfo fi = inspectorField(c.GetType(), field);
					if (fi == null) {
						continue;
					}
					int count;
					if (value.StartsWith("[")) {
						string[] parts = value.Trim('[', ']').Split(',');
						Type element = fi.FieldType.IsArray ? fi.FieldType.GetElementType() : fi.FieldType;
						Array array = Array.CreateInstance(element, parts.Length);
						for (int n = 0; n < parts.Length; n++) {
							array.SetValue(child(parts[n].Trim(), element, fi.Name + n, root), n);
						}
						fi.SetValue(c, fi.FieldType.IsArray ? array : array.GetValue(0));
					} else if (!fi.FieldType.IsArray && (fi.FieldType.IsPrimitive || fi.FieldType.IsEnum || fi.FieldType == typeof(string))) {
						fi.SetValue(c, fi.FieldType.IsEnum ? Enum.Parse(fi.FieldType, value) : Convert.ChangeType(value, fi.FieldType, System.Globalization.CultureInfo.InvariantCulture));
					} else if (fi.FieldType == typeof(Vector2) || fi.FieldType == typeof(Vector3)) {
						float[] n = Array.ConvertAll(value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture));
						Vector3 vector = new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
						fi.SetValue(c, fi.FieldType == typeof(Vector2) ? (object)(Vector2)vector : vector);
					} else if (int.TryParse(value, out count)) {
						setArray(c, fi, count, root, 1);
					} else {
						GameObject prefab = Resources.Load<GameObject>(value);
						if (prefab == null) {
							Debug.LogError("prefab " + path + ": no prefab " + value);
						} else if (fi.FieldType == typeof(GameObject)) {
							fi.SetValue(c, prefab);
						} else {
							fi.SetValue(c, prefab.GetComponent(fi.FieldType));
						}
					}
					break;
				}
			}
		}

		private static void button(GameObject root, string name, string[] entries)
		{
			GameObject go = new GameObject(name, root.isAsset);
			go.namedChild = true;
			go.transform.SetParent(root.transform, false);
			List<string> types = new List<string> { "UIButton", "BoxCollider" };
			List<string> clicks = new List<string>();
			foreach (string entry in entries) {
				(entry.Contains(".") && !entry.Contains("=") ? clicks : types).Add(entry.Trim());
			}
			build(go, types);
			UIButton ui = go.GetComponent<UIButton>();
			foreach (string click in clicks) {
				EventDelegate del = new EventDelegate(null, click);
				if (del.unboundType() != null) {
					ui.onClick.Add(del);
				} else {
					Debug.LogError("prefab " + root.name + ": button " + name + " reaches no " + click);
				}
			}
			joinClicks(go, root);
			intoField(root, go);
		}

		private static void intoField(GameObject root, GameObject go)
		{
			foreach (Component c in root.components) {
				FieldInfo fi = inspectorField(c.GetType(), go.name);
				if (fi != null) {
					fi.SetValue(c, fi.FieldType == typeof(GameObject) ? (object)go : go.GetComponent(fi.FieldType) ?? go.AddComponent(fi.FieldType));
				}
			}
		}

		private static object child(string part, Type element, string name, GameObject root)
		{
			if (!part.Contains("/")) {
				return blank(findType(part) ?? element, name, root, 0);
			}
			GameObject copy = cloneTree(Resources.Load<GameObject>(part), new Dictionary<Object, Object>());
			copy.isAsset = root.isAsset;
			if (root.isAsset) {
				objectsOf(copy, Engine.unregister);
			}
			copy.transform.SetParent(root.transform, false);
			joinClicks(copy, root);
			return element == typeof(GameObject) ? (object)copy : componentIn(copy, element);
		}

		private static Component componentIn(GameObject root, Type type)
		{
			return Array.Find(root.GetComponentsInChildren<Component>(true), c => type.IsInstanceOfType(c));
		}

		// A button's click names a method of the view it is built in, or of the view its part is copied into; it is joined here.
		private static void joinClicks(GameObject part, GameObject root)
		{
			foreach (UIButton ui in part.GetComponentsInChildren<UIButton>(true)) {
				foreach (EventDelegate del in ui.onClick) {
					Type type = del.unboundType();
					if (type != null && componentIn(root, type) is MonoBehaviour m) {
						del.bind(m);
					}
				}
			}
		}

		private static void objectsOf(GameObject go, Action<GameObject> action)
		{
			action(go);
			foreach (Transform t in go.transform.children) {
				objectsOf(t.gameObject, action);
			}
		}

		private static FieldInfo inspectorField(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType) {
				FieldInfo fi = t.GetField(name, FIELDS);
				if (fi != null) {
					return fi;
				}
			}
			return null;
		}

		private static bool isInspector(FieldInfo fi)
		{
			return isSerialized(fi) && !fi.IsDefined(typeof(HideInInspector), true);
		}

		// A hidden field is still kept in the view and copied with it.
		private static bool isSerialized(FieldInfo fi)
		{
			if (fi.IsStatic || fi.IsInitOnly || fi.IsDefined(typeof(NonSerializedAttribute), true)) {
				return false;
			}
			return fi.IsPublic || fi.IsDefined(typeof(SerializeField), true);
		}

		private static bool fillable(Type type)
		{
			if (type == typeof(GameObject) || type == typeof(Sprite) || type == typeof(AudioClip) || typeof(Texture).IsAssignableFrom(type) && !type.IsAbstract) {
				return true;
			}
			return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null;
		}

		private static object blank(Type type, string name, GameObject owner, int depth)
		{
			if (type == typeof(Sprite)) {
				return Sprite.blank(name);
			}
			if (type == typeof(AudioClip)) {
				return new AudioClip { name = name };
			}
			if (typeof(Texture).IsAssignableFrom(type)) {
				Texture t = (Texture)Activator.CreateInstance(type);
				t.name = name;
				return t;
			}
			GameObject child = new GameObject(name, owner.isAsset);
			child.transform.SetParent(owner.transform, false);
			if (type == typeof(GameObject)) {
				return child;
			}
			Component c = type == typeof(Transform) ? child.transform : child.AddComponent(type);
			fillComponent(c, depth + 1);
			return c;
		}

		private static void setArray(Component c, FieldInfo fi, int count, GameObject owner, int depth)
		{
			bool isList = fi.FieldType.IsGenericType && fi.FieldType.GetGenericTypeDefinition() == typeof(List<>);
			Type element = fi.FieldType.IsArray ? fi.FieldType.GetElementType() : isList ? fi.FieldType.GetGenericArguments()[0] : null;
			if (element == null) {
				return;
			}
			Array array = Array.CreateInstance(element, count);
			if (fillable(element)) {
				for (int n = 0; n < count; n++) {
					array.SetValue(blank(element, fi.Name + n, owner, depth), n);
				}
			}
			fi.SetValue(c, isList ? Activator.CreateInstance(fi.FieldType, array) : array);
		}

		internal static void fillTree(GameObject go, int depth)
		{
			Transform[] children = go.transform.children.ToArray();
			foreach (Component c in go.components.ToArray()) {
				fillComponent(c, depth);
			}
			foreach (Transform child in children) {
				if (child.gameObject.namedChild) {
					fillTree(child.gameObject, depth);
				}
			}
		}

		private static void fillComponent(Component c, int depth)
		{
			if (c.GetType().Assembly == typeof(Component).Assembly) {
				return;
			}
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo fi in t.GetFields(FIELDS)) {
					if (!isInspector(fi) || fi.GetValue(c) != null) {
						continue;
					}
					if (fi.FieldType.IsArray) {
						fi.SetValue(c, Array.CreateInstance(fi.FieldType.GetElementType(), 0));
					} else if (fi.FieldType == typeof(string)) {
						fi.SetValue(c, string.Empty);
					} else if (fi.FieldType.IsGenericType && fi.FieldType.GetGenericTypeDefinition() == typeof(List<>)) {
						fi.SetValue(c, Activator.CreateInstance(fi.FieldType));
					} else if (depth < DEPTH && fillable(fi.FieldType)) {
						fi.SetValue(c, blank(fi.FieldType, fi.Name, c.gameObject, depth));
					}
				}
			}
		}

		internal static GameObject cloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = cloneObject(source, map);
			foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map)) {
				if (pair.Value is Component c && !(c is Transform)) {
					remap(c, map);
				}
			}
			return copy;
		}

		private static GameObject cloneObject(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			map[source] = copy;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActive(source.activeSelf);
			Transform st = source.transform;
			copy.transform.localPosition = st.localPosition;
			copy.transform.localRotation = st.localRotation;
			copy.transform.localScale = st.localScale;
			map[st] = copy.transform;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) {
					continue;
				}
				Component clone = copy.AddComponent(c.GetType());
				copyFields(c, clone);
				map[c] = clone;
			}
			foreach (Transform child in st.children) {
				if (!child.destroyed) {
					cloneObject(child.gameObject, map).transform.SetParent(copy.transform, false);
				}
			}
			return copy;
		}

		private static void copyFields(Component from, Component to)
		{
			if (from is Behaviour fb) {
				((Behaviour)to).enabled = fb.enabled;
			}
			bool engineType = from.GetType().Assembly == typeof(Component).Assembly;
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType) {
				bool stubType = engineType || t.Assembly == typeof(Component).Assembly;
				foreach (FieldInfo fi in t.GetFields(FIELDS)) {
					// A user type's field is copied here whenever it is public or marked
					// SerializeField, whatever its type. Unity's copy skips fields of types it
					// cannot serialize, such as a Dictionary.
					if (fi.IsStatic || fi.IsLiteral || !(stubType || isSerialized(fi))) {
						continue;
					}
					fi.SetValue(to, copyValue(fi.GetValue(from)));
				}
			}
		}

		/// <summary>
		/// Arrays and lists get new containers but keep the same elements, and any other value is
		/// handed over as is, so an instance of a plain serializable class is shared with the
		/// original. Unity's Instantiate gives the copy its own instance of such values.
		/// </summary>
		private static object copyValue(object value)
		{
			if (value is Array a) {
				return a.Clone();
			}
			if (value is IList list && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) {
					copy.Add(item is EventDelegate del ? del.copy() : item);
				}
				return copy;
			}
			return value;
		}

		private static void remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo fi in t.GetFields(FIELDS)) {
					if (fi.IsStatic || fi.IsLiteral) {
						continue;
					}
					object value = fi.GetValue(c);
					if (value is Object o && !ReferenceEquals(o, null) && map.ContainsKey(o)) {
						fi.SetValue(c, map[o]);
					} else if (value is IList list && !(value is string)) {
						for (int n = 0; n < list.Count; n++) {
							if (list[n] is Object item && map.ContainsKey(item) && !list.IsReadOnly) {
								list[n] = map[item];
							} else if (list[n] is EventDelegate del && del.target != null && map.ContainsKey(del.target)) {
								del.target = (MonoBehaviour)map[del.target];
							}
						}
					}
				}
			}
		}
	}
}
