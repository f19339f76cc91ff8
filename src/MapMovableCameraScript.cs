/*
 * Pans the map camera with a single-finger drag while the map UI is active. Each frame it pulls
 * the camera back to within MAP_MAX_DISTANCE of the player's start position, then clamps x to 2 to
 * 120, caps y at 2 and fixes z at -10. The value (-9999, -9999) marks "no touch start".
 */
using UnityEngine;
using System;

public class MapMovableCameraScript : MonoBehaviour {

	public Transform movableObject;

	private float horizontalSpeed = 0.004f;
	private float verticalSpeed = 0.004f;

	private Vector2 startPos = new Vector2(-9999, -9999);
	
	// Update is called once per frame
	void Update () {
		if(MapSC.get() == null || MapSC.get().getMapUI() == null || 
		   !MapSC.get().getMapUI().isActiveAndEnabled
		   ){
			return;
		}

		try{
			if (Input.touchCount > 0) {
				if (Input.GetTouch(0).phase == TouchPhase.Began) {
					startPos = Input.GetTouch(0).position;
				}
				else if (Input.GetTouch(0).phase == TouchPhase.Moved) {
					// A Moved phase with no Began seen starts from the current touch, so the first
					// delta is 0.
					if(startPos.x == -9999 && startPos.y == -9999){
						startPos = Input.GetTouch(0).position;
					}
					float dy = Input.GetTouch(0).position.y - startPos.y;
					float dx = Input.GetTouch(0).position.x - startPos.x;
					startPos = Input.GetTouch(0).position;
					// The deltas are negated so the map follows the finger: dragging 100 pixels
					// right moves the camera 0.4 units left.
					transform.Translate(dx*-verticalSpeed, dy*-horizontalSpeed, 0);
				}
				else {
					// Any other phase, such as Ended or Stationary, resets the start marker.
					startPos = new Vector2(-9999, -9999);
				}
			}
			Vector3 playerStartPos = MapSC.get().getMapUI().getPlayerStartPos();
			float fDistance = Vector2.Distance (playerStartPos, transform.position);
			// Example: at distance 12 with a maximum of 10, the camera moves 2 units toward the
			// start position.
			if(fDistance > MapSC.get().MAP_MAX_DISTANCE){
				Vector3 norm = playerStartPos - transform.position;
				norm = norm.normalized;
				norm *= fDistance-MapSC.get().MAP_MAX_DISTANCE;
				transform.position = transform.position + norm;
			}
			float clampedX = transform.position.x;
			if(clampedX > 120){
				clampedX = 120;
			}
			if(clampedX < 2){
				clampedX = 2;
			}
			float clampedY = transform.position.y;
			if(clampedY > 2){
				clampedY = 2;
			}
			transform.position = new Vector3(clampedX,
			                                 clampedY,
			                                 -10);

		}catch(Exception exc){
			Debug.LogError(exc);
		}
	}
}
