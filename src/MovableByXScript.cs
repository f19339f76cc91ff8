/*
 * Moves this object to the target's x every LateUpdate and keeps its own z. The y follows the
 * target but never goes below minY, and onlyX fixes y at minY. With autoAddPlayer set and no
 * target assigned, the player's transform becomes the target, tried in Awake and again in Start.
 */
using UnityEngine;

public class MovableByXScript : MonoBehaviour {

	public bool autoAddPlayer = false;
	public Transform movableObjectPos;
	public float minY;
	public bool onlyX = false;

	void Awake() {
		autoAddPlayerScript();
	}

	private void autoAddPlayerScript() {
		// With no controller yet there is no player to find, so the method returns and Start makes
		// a second attempt.
		if(InGameController.get() == null) {
			return;
		}

		if(autoAddPlayer) {
			if(movableObjectPos != null) {
				return;
			}
			movableObjectPos = InGameController.getPlayer().transform;
		}
	}

	// Use this for initialization
	void Start () {
		autoAddPlayerScript();
		// Positions the object at once instead of waiting for the first LateUpdate.
		LateUpdate();
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(movableObjectPos == null) {
			return;
		}

		float y = this.minY;
		if(movableObjectPos.position.y > minY) {
			y = movableObjectPos.position.y;
		}

		if(this.onlyX) {
			y = this.minY;
		}
		
		gameObject.transform.position = new Vector3(movableObjectPos.position.x, y, gameObject.transform.position.z);
	}
}
