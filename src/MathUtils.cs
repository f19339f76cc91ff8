/*
 * Measures distance between two points using only their x and y components.
 */
using UnityEngine;

public class MathUtils
{
	public MathUtils () {

	}

	public static float distanceBetweenTwoPoints (Vector3 distanceOne, Vector3 distanceTwo) {
		return Mathf.Abs (Vector2.Distance (distanceOne, distanceTwo));
	}
}
