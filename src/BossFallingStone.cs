/*
 * Falling stone that stays hidden and kinematic until go shows it and lets physics drop it.
 * destroyStone hides the sprite, freezes the body and plays particles, and deactivates the object
 * when they finish.
 */
using UnityEngine;

public class BossFallingStone : MonoBehaviour {
	private Rigidbody2D stoneRigid2d;
	public SpriteRenderer stoneRenderer;
	public RapidStartStopParticleScript destroyParticle;

	public BossFallingStone(){}

	void Awake()
	{
		this.stoneRigid2d = GetComponent<Rigidbody2D>();
		this.stoneRigid2d.isKinematic = true;
		this.destroyParticle.stopParticles();
		this.stoneRenderer.gameObject.SetActive(false);
	}

	public void go()
	{
		this.stoneRenderer.gameObject.SetActive(true);
		gameObject.SetActive(true);
		this.stoneRigid2d.isKinematic = false;
		this.destroyParticle.stopParticles();
		FactorySound.factory ().playFallingBlocks ();
	}

	public void destroyStone()
	{
		this.stoneRenderer.gameObject.SetActive(false);
		this.stoneRigid2d.isKinematic = true;
		this.destroyParticle.playParticles(delegate() 
		{
			gameObject.SetActive(false);
		});
		FactorySound.factory ().playDestroyBlock ();

	}

	public void setZOrder(int order)
	{
		// Sets the draw order of the sprite among overlapping stones.
		this.stoneRenderer.sortingOrder = order;
	}
}
