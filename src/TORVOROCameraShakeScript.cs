using UnityEngine;

/// <summary>
/// Shakes the camera by up to shakeAmount around where it would be, for the time asked.
/// </summary>
public class TORVOROCameraShakeScript : MonoBehaviour
{
	public float shakeAmount = 0.05f;

	private float timeToEnd = 0f;
	private Vector3 lastOffset = Vector3.zero;

	public void startShaking(float time)
	{
		timeToEnd = Mathf.Max(timeToEnd, time);
	}

	void Update()
	{
		transform.position -= lastOffset;
		lastOffset = Vector3.zero;

		if (timeToEnd <= 0f)
			return;

		timeToEnd -= Time.deltaTime;
		lastOffset = new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0f);
		transform.position += lastOffset;
	}
}
