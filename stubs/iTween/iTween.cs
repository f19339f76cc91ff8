// Stand-in for the iTween plug-in: MoveTo moves a transform to a point over time on later frames; Stop ends every tween.
// Compiled with the game (src/Game.csproj), as its EaseType stands among the game's files.
using UnityEngine;

public class iTween : MonoBehaviour
{
	private Vector3 from;
	private Vector3 to;
	private float time;
	private float delay;
	private float elapsed;
	private EaseType ease;

	public static void Stop()
	{
		foreach (iTween tween in FindObjectsOfType<iTween>()) {
			Destroy(tween);
		}
	}

	internal static void moveTo(GameObject target, Vector3 position, float time, float delay, EaseType ease)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.position;
		tween.to = position;
		tween.time = time;
		tween.delay = delay;
		tween.ease = ease;
	}

	private void Update()
	{
		elapsed += Time.deltaTime;
		float t = time <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / time);
		if (elapsed < delay) {
			return;
		}
		float eased = ease == EaseType.easeOutSine ? Mathf.Sin(t * Mathf.PI / 2f) : t;
		transform.position = from + (to - from) * eased;
		if (t >= 1f) {
			Destroy(this);
		}
	}
}

public static class iTweenExtensions
{
	public static void MoveTo(this GameObject target, Vector3 position, float time, float delay, EaseType ease)
	{
		iTween.moveTo(target, position, time, delay, ease);
	}
}
