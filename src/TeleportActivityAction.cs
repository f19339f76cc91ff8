/*
 * Shows the teleport sprite and plays TeleportAnim while a collider tagged "playerChecker"
 * overlaps the trigger, and hides the sprite again when any collider exits. The animation also
 * stops when the object is enabled or disabled.
 */
using UnityEngine;

public class TeleportActivityAction : MonoBehaviour {
	private Animator mainAnimator;

	public SpriteRenderer teleportSprite;
	private bool areParticlePlaying = false;

	/// <summary>
	/// Tags are matched by comparing their string hash codes with this stored hash.
	/// </summary>
	private int playerTag = "playerChecker".GetHashCode();

	void Awake() {
		this.mainAnimator = GetComponent<Animator>();
		stopAnimation();
	}

	void OnEnable() {
		stopAnimation();
	}

	void OnDisable() {
		stopAnimation();
	}

	private void stopAnimation() {
		this.areParticlePlaying = false;
		this.teleportSprite.gameObject.SetActive(false);
	}
	
	private void startAnimation() {
		// OnTriggerStay2D calls this every physics step, so the flag keeps the animation from
		// restarting.
		if(this.areParticlePlaying) {
			return;
		}
		teleportSprite.gameObject.SetActive(true);
		this.areParticlePlaying = true;
		mainAnimator.Play("TeleportAnim", 0, 0);
	}
	
	void OnTriggerEnter2D(Collider2D coll) {
		int tag = coll.gameObject.tag.GetHashCode();
		if(tag == this.playerTag) {
			startAnimation();
		}
	}
	
	void OnTriggerStay2D(Collider2D coll) {
		int tag = coll.gameObject.tag.GetHashCode();
		if(tag == this.playerTag) {
			startAnimation();
		}
	}
	
	void OnTriggerExit2D(Collider2D coll) {
		// Any exiting collider stops the effect, including one without the player tag.
		stopAnimation();
	}
}
