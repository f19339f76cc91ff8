using UnityEngine;

/// <summary>
/// Shows its object with a fade-in or keeps it pulsing between two scales; reset stops both and
/// gives back the scale and alpha the object started with.
/// </summary>
public class TORVOROShowScript : MonoBehaviour
{
	public float fadeInTime = 0.5f;

	private Vector3 startScale;
	private float startAlpha = 1f;
	private bool wasStarted = false;

	private void saveStart()
	{
		if (wasStarted)
			return;

		wasStarted = true;
		startScale = transform.localScale;
		UIRect rect = GetComponent<UIRect>();
		if (rect != null)
			startAlpha = rect.alpha;
	}

	public void reset()
	{
		saveStart();

		TweenAlpha fade = GetComponent<TweenAlpha>();
		if (fade != null)
		{
			fade.enabled = false;
			fade.value = startAlpha;
		}

		TweenScale bounce = GetComponent<TweenScale>();
		if (bounce != null)
			bounce.enabled = false;

		transform.localScale = startScale;
	}

	public void playFadeIn(RunOnThread onEnd = null)
	{
		saveStart();
		gameObject.SetActive(true);

		TweenAlpha fade = TweenAlpha.Begin(gameObject, fadeInTime, startAlpha, 0f);
		fade.from = 0f;
		fade.value = 0f;
		fade.onFinished.Clear();
		if (onEnd != null)
			fade.AddOnFinished(delegate { onEnd(); });
	}

	public void playBouncing(Vector3 fromScale, Vector3 toScale, float duration)
	{
		saveStart();

		TweenScale bounce = TweenScale.Begin(gameObject, duration, toScale);
		bounce.from = fromScale;
		bounce.style = UITweener.Style.PingPong;
	}
}
