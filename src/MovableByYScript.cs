using UnityEngine;

public class MovableByYScript : MonoBehaviour {

	public Transform movableObjectPos;

	private float startX;

	// Use this for initialization
	void Start () {
		// x stays at its Start value. Only y follows the target.
		this.startX = transform.position.x;
		LateUpdate();
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(movableObjectPos == null) {
			return;
		}
		gameObject.transform.position = new Vector3(this.startX, movableObjectPos.position.y, gameObject.transform.position.z);
	}
}
