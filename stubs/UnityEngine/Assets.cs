// Stand-in for the Unity engine's assets: Resources.Load of text files (TextAsset), plain .prefab files (GameObject) and blank
// sprites and textures; WWW, which has no network here and ends with an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly byte[] data;

		public TextAsset(byte[] data)
		{
			this.data = data;
		}

		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; } = 1;
		public virtual int height { get; set; } = 1;
	}

	public enum TextureFormat { RGB24, RGBA32, ARGB32 }

	public class Texture2D : Texture
	{
		public Texture2D()
		{
		}

		public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = false)
		{
			this.width = width;
			this.height = height;
		}

		public static Texture2D blackTexture { get { return new Texture2D(4, 4) { name = "black" }; } }

		public bool LoadImage(byte[] data)
		{
			return data != null && data.Length > 0;
		}

		public Color GetPixel(int x, int y)
		{
			return Color.clear;
		}

		public byte[] EncodeToJPG(int quality = 75)
		{
			return new byte[0];
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;

		internal static Sprite blank(string name)
		{
			return new Sprite { name = name, texture = new Texture2D(1, 1) { name = name } };
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { name = texture != null ? texture.name : "sprite", texture = texture, rect = rect };
		}
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static string folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		internal static void clearCache()
		{
			cache.Clear();
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type type)
		{
			string key = type.Name + ":" + path;
			Object found;
			if (cache.TryGetValue(key, out found)) {
				return found;
			}
			string file = Path.Combine(folder, path);
			if ((type == typeof(GameObject) || type == typeof(Object)) && File.Exists(file + ".prefab")) {
				found = Prefabs.load(path, file + ".prefab");
			} else if (type == typeof(Sprite)) {
				found = Sprite.blank(Path.GetFileName(path));
			} else if (typeof(Texture).IsAssignableFrom(type)) {
				found = new Texture2D(1, 1) { name = Path.GetFileName(path) };
			} else if (type == typeof(TextAsset) || type == typeof(Object)) {
				foreach (string ext in new string[] { ".txt", ".bytes", ".json", ".csv", "" }) {
					if (File.Exists(file + ext)) {
						found = new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
						break;
					}
				}
			}
			if (found != null) {
				cache[key] = found;
			}
			return found;
		}
	}

	public class WWWForm
	{
		public readonly Dictionary<string, string> fields = new Dictionary<string, string>();

		public void AddField(string fieldName, string value)
		{
			fields[fieldName] = value;
		}

		public void AddField(string fieldName, int value)
		{
			fields[fieldName] = value.ToString();
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			fields[fieldName] = Convert.ToBase64String(contents ?? new byte[0]);
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		public readonly string url;

		public WWW(string url, WWWForm form = null)
		{
			this.url = url;
		}

		public override bool keepWaiting { get { return false; } }
		public bool isDone { get { return true; } }
		public string error { get { return "no network: " + url; } }
		public string text { get { return string.Empty; } }
		public byte[] bytes { get { return new byte[0]; } }
		public float progress { get { return 1f; } }
		public int bytesDownloaded { get { return 0; } }

		public void LoadImageIntoTexture(Texture2D target)
		{
		}
		public Texture2D texture { get { return new Texture2D(1, 1); } }

		public void Dispose()
		{
		}
	}
}
