/*
 * Tells the parent BossFallingStone to shatter when this collider touches an object tagged
 * "field", comparing tags by their hash codes.
 */
using UnityEngine;

public class BossFallingDestroyStone : MonoBehaviour {
		private int fieldTag = "field".GetHashCode ();
		public BossFallingDestroyStone(){}
		
		void OnCollisionEnter2D(Collision2D coll) 
		{
			int tagsCollision = coll.gameObject.tag.GetHashCode ();
			if (tagsCollision == this.fieldTag) 
			{
				BossFallingStone bStone = transform.parent.gameObject.GetComponent <BossFallingStone>();
				if (bStone != null)
				{
					bStone.destroyStone();
				}
			}
		}
}
