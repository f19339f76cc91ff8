using UnityEngine;

/// <summary>
/// Keeps the camera over the target in x and y, catching up within about smoothTime seconds; the
/// camera's own z is kept.
/// </summary>
public class TORVOROCamera2DFollow : MonoBehaviour
{
	public Transform target;
	public float smoothTime = 0.15f;

	private Vector3 velocity = Vector3.zero;

	void LateUpdate()
	{
		if (target == null)
			return;

		Vector3 toPos = new Vector3(target.position.x, target.position.y, transform.position.z);
		transform.position = Vector3.SmoothDamp(transform.position, toPos, ref velocity, smoothTime);
	}

	public void showPlayerPosRightNow()
	{
		if (target == null)
			return;

		velocity = Vector3.zero;
		transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
	}
}
