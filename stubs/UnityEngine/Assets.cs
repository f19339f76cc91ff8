// Stand-in for the Unity engine's assets: Resources.Load of text files (TextAsset), plain .prefab files (GameObject) and blank
// sprites and textures; WWW and WWWForm, whose requests are handed on to .NET's HttpClient (so through the environment's
// proxy, http_proxy) and end on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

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
		private byte[] image;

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
			// Keeps the bytes undecoded, so the size never changes and any non-empty data counts
			// as success; Unity decodes PNG or JPG, resizes the texture and returns false on data
			// it cannot decode.
			image = data;
			return data != null && data.Length > 0;
		}

		public Color GetPixel(int x, int y)
		{
			// Always transparent black here; Unity returns the stored pixel's colour.
			return Color.clear;
		}

		public byte[] EncodeToJPG(int quality = 75)
		{
			// Hands back the bytes last given to LoadImage, unencoded, where Unity encodes the
			// pixels as JPG.
			return image ?? new byte[0];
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
				// A blank sprite even when no file exists at the path, where Unity's
				// Resources.Load returns null for a missing asset.
				found = Sprite.blank(Path.GetFileName(path));
			} else if (typeof(Texture).IsAssignableFrom(type)) {
				// Likewise a blank 1x1 texture for any path, found or not.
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
		private readonly MultipartFormDataContent parts = new MultipartFormDataContent();

		public void AddField(string fieldName, string value)
		{
			parts.Add(new StringContent(value ?? string.Empty), fieldName);
		}

		public void AddField(string fieldName, int value)
		{
			AddField(fieldName, value.ToString());
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			ByteArrayContent file = new ByteArrayContent(contents ?? new byte[0]);
			file.Headers.ContentType = new MediaTypeHeaderValue(mimeType ?? "application/octet-stream");
			parts.Add(file, fieldName, fileName ?? fieldName + ".dat");
		}

		internal HttpContent content()
		{
			return parts;
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		public readonly string url;
		private readonly Task request;
		private byte[] body = new byte[0];
		private string failure;

		public WWW(string url, WWWForm form = null)
		{
			this.url = url;
			request = Task.Run(() => send(form == null ? null : form.content()));
		}

		private async Task send(HttpContent form)
		{
			try {
				using (HttpClient client = new HttpClient())
				using (HttpResponseMessage answer = form == null ? await client.GetAsync(url) : await client.PostAsync(url, form)) {
					body = await answer.Content.ReadAsByteArrayAsync();
					if (!answer.IsSuccessStatusCode) {
						failure = (int)answer.StatusCode + " " + answer.ReasonPhrase;
					}
				}
			} catch (Exception ex) {
				failure = ex.Message;
			}
		}

		public override bool keepWaiting { get { return !request.IsCompleted; } }
		public bool isDone { get { return request.IsCompleted; } }
		public string error { get { return isDone ? failure : null; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(body) : string.Empty; } }
		public byte[] bytes { get { return isDone ? body : new byte[0]; } }
		/// <summary>
		/// Only 0 or 1 here; Unity reports partial progress during the download.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public int bytesDownloaded { get { return bytes.Length; } }

		public void LoadImageIntoTexture(Texture2D target)
		{
			target.LoadImage(bytes);
		}
		public Texture2D texture { get { Texture2D t = new Texture2D(1, 1); t.LoadImage(bytes); return t; } }

		public void Dispose()
		{
		}
	}
}
