/*
 * Keeps the sky sprite on the player, with its height capped at topMaxHeight. The sprite is hidden
 * below y -20 and darkens linearly above y 10.
 */
using UnityEngine;

public class MovableSky : MonoBehaviour {
	public Transform playerPos;
	
	private SpriteRenderer mSprite;
	
	public int topMaxHeight = 100;
	
	public Color startColor = Color.white;
	public Color endColor = Color.black;
	private float distance = 100;
	
	void Start() {
		this.mSprite = GetComponent<SpriteRenderer>();
		// The step per unit of height comes from the red channel alone, and the same step is later
		// taken from all three channels.
		distance = Mathf.Abs(startColor.r - endColor.r) / topMaxHeight;
	}
	
	void LateUpdate() {
		if(this.playerPos.position.y < -20) {
			this.mSprite.enabled = false;
			return;
		}
		this.mSprite.enabled = true;
		
		Vector3 vec = new Vector3(this.playerPos.position.x, this.playerPos.position.y, this.transform.position.z);
		if(vec.y > topMaxHeight) {
			vec.y = topMaxHeight;
		}
		this.transform.position = vec;

		if(vec.y < 10) {
			this.mSprite.color = startColor;
		} else {
			// With white to black and topMaxHeight 100, distance is 0.01, so at y 50 each channel
			// is 0.5.
			float offset = distance * vec.y;
			mSprite.color = new Color(startColor.r - offset, startColor.g - offset, startColor.b - offset, 1);
		}
	}
}
