// Stand-in for the Unity engine's animation, particles, audio, cameras, renderers and the 3D BoxCollider: plain components that
// keep what is set on them; nothing is drawn. An AudioSource plays a clip for its length, and an Animator sends the animation
// event its view names when that state plays. The 2D physics is in Physics2D.cs.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			mainTextureOffset = offset;
		}
	}

	public class MeshRenderer : Renderer
	{
		public Material material = new Material();
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public static Camera main {
			get { return Object.FindObjectOfType<Camera>(); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + new Vector3((position.x - pixelWidth / 2f) / pixelHeight * 2 * orthographicSize, (position.y - pixelHeight / 2f) / pixelHeight * 2 * orthographicSize, 0);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3(d.x * pixelHeight / (2 * orthographicSize) + pixelWidth / 2f, d.y * pixelHeight / (2 * orthographicSize) + pixelHeight / 2f, d.z);
		}
	}

	public class AudioClip : Object
	{
		// A blank placeholder clip lasts a second.
		public float length = 1f;
	}

	// Plays a clip for its length (in unscaled time, a frame a step), or until stopped when it loops.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		private bool playing;
		private float played;
		private int since;

		public bool isPlaying {
			get {
				if (playing && (clip == null || !loop && played + (Time.frameCount - since) * Time.STEP >= clip.length)) {
					playing = false;
				}
				return playing;
			}
		}

		public void Play()
		{
			playing = clip != null;
			played = 0f;
			since = Time.frameCount;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Pause()
		{
			if (isPlaying) {
				played += (Time.frameCount - since) * Time.STEP;
			}
			playing = false;
		}

		public void UnPause()
		{
			playing = clip != null;
			since = Time.frameCount;
		}
	}

	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	// A view names the state whose clip has an animation event and the method it calls; playing that state sends it, a frame
	// later, to the object's components.
	public class Animator : Behaviour
	{
		public float speed = 1f;
		public AnimatorUpdateMode updateMode;
		public string lastTrigger;
		public bool isInitialized = true;
		public string eventState;
		public string eventName;
		private int plays;

		public void StopPlayback()
		{
		}

		public void SetTrigger(string name)
		{
			lastTrigger = name;
		}

		public void SetBool(string name, bool value)
		{
			values[name] = value;
		}

		public void SetFloat(string name, float value)
		{
			values[name] = value;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			lastTrigger = stateName;
			plays++;
			MonoBehaviour receiver = stateName == eventState && !string.IsNullOrEmpty(eventName) ? GetComponent<MonoBehaviour>() : null;
			if (receiver != null) {
				receiver.StartCoroutine(sendEvent(plays));
			}
		}

		private System.Collections.IEnumerator sendEvent(int play)
		{
			yield return null;
			if (play == plays && enabled) {
				gameObject.SendMessage(eventName);
			}
		}

		private readonly System.Collections.Generic.Dictionary<string, object> values = new System.Collections.Generic.Dictionary<string, object>();
	}

	// Plays its clip for the clip's length, as an AudioSource does; a blank clip lasts a second.
	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		public string clipName;
		private const float LENGTH = 1f;
		private bool playing;
		private int since;

		public bool isPlaying {
			get { return playing && (Time.frameCount - since) * Time.STEP < LENGTH; }
		}

		public bool Play()
		{
			playing = true;
			since = Time.frameCount;
			return true;
		}

		public bool Play(string animation)
		{
			clipName = animation;
			return Play();
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public bool isStopped = true;

		public void Play()
		{
			isPlaying = true;
			isStopped = false;
		}

		public void Stop()
		{
			isPlaying = false;
			isStopped = true;
		}

		public bool IsAlive()
		{
			return isPlaying;
		}

		public void Clear()
		{
		}
	}

	public class BoxCollider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}
}
