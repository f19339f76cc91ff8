/*
 * Keeps two grass tiles and the ground pieces under them following the target horizontally by
 * leapfrogging. When the target passes the right tile's x, both tiles shift right by one tile
 * width, and when it passes the left tile's x, both shift left. Only one shift happens per frame,
 * and the ground pieces copy only the new x.
 */
using UnityEngine;

public class MovableGrass : MonoBehaviour {
	public Vector2 objectSize;
	public Transform movableObjectPos;
	
	public GameObject leftTop;
	public GameObject rightTop;
	
	public GameObject groundLeftTop;
	public GameObject groundRightTop;
	
	private Vector3 ltVec;
	private Vector3 rtVec;
	
	private void moveLeftRight() {
		// With objectSize.x 20 and tiles at x 0 and 20, a target at x 21 moves them to 20 and 40.
		if(movableObjectPos.position.x > this.rightTop.transform.position.x) {
			this.ltVec.x = this.leftTop.transform.position.x + objectSize.x;
			this.rtVec.x = this.rightTop.transform.position.x + objectSize.x;
		} else if (movableObjectPos.position.x < this.leftTop.transform.position.x) {
			this.ltVec.x = this.leftTop.transform.position.x - objectSize.x;
			this.rtVec.x = this.rightTop.transform.position.x - objectSize.x;
		}
	}
	
	void LateUpdate () {

		// The vectors start from the current positions, so only x changes when a shift happens.
		ltVec = this.leftTop.transform.position;
		rtVec = this.rightTop.transform.position;
		
		moveLeftRight();
		
		this.leftTop.transform.position = this.ltVec;
		this.rightTop.transform.position = this.rtVec;
		
		this.groundLeftTop.transform.position = new Vector3(this.ltVec.x, groundLeftTop.transform.position.y, groundLeftTop.transform.position.z);
		this.groundRightTop.transform.position = new Vector3(this.rtVec.x, groundRightTop.transform.position.y, groundRightTop.transform.position.z);
	}
}
