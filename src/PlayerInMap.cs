/*
 * Builds a display-only digger for the map. It loads the digger prefab by id, parents it at the
 * origin at 95% scale and strips its gameplay components. A PlayerForUI component then drives the
 * Spine skeleton. The other Player lifecycle overrides are left empty so nothing in the map runs
 * gameplay setup or restarts.
 */
using UnityEngine;

public class PlayerInMap : Player
{
	public override void createPlayerAs (int playerIDNew, int diggerID)
	{
		try
		{
			// The path is built from diggerID; a missing prefab makes the cast null, and the next
			// line then throws into the catch below.
			GameObject objDigger = Instantiate(Resources.Load("Players/digger_"+diggerID, typeof(GameObject))) as GameObject;
			objDigger.transform.SetParent(transform);
			objDigger.transform.localPosition = Vector3.zero;
			objDigger.transform.localScale = new Vector3(0.95f, 0.95f, 1);
			
			objDigger.SetActive(true);
			
			// playerID is set only after the prefab loads; the error log below reports the digger
			// ID that failed.
			playerID = playerIDNew;
			RemoveUnnecessaryComponents(objDigger);
		}
		catch
		{
			TORVOROBaseAbstract.e ("createPlayerAs for map - Player doesn't exist! - " + diggerID);
		}
	}

    /// <summary>
    /// Collision, action checking, movement, Animator and DiggerAnimations are destroyed so the
    /// copy neither moves nor reacts. Unity destroys them at the end of the frame. The prefab must
    /// have a child named "digger" holding the skeleton, or Find returns null and the access
    /// throws.
    /// </summary>
    private static void RemoveUnnecessaryComponents(GameObject objDigger)
    {
        Object.Destroy(objDigger.GetComponent<PlayerCheckCollision>());
        Object.Destroy(objDigger.GetComponent<PlayerActionChecker>());
        Object.Destroy(objDigger.GetComponent<DiggerMove>());
        GameObject objSkeleton = objDigger.transform.Find("digger").gameObject;
        Object.Destroy(objSkeleton.GetComponent<Animator>());
        Object.Destroy(objSkeleton.GetComponent<DiggerAnimations>());
        PlayerForUI pUi = objDigger.AddComponent<PlayerForUI>();
        pUi.createPlayer(objSkeleton.GetComponent<Spine.Unity.SkeletonAnimation>());
    }

    /// <summary>
    /// These three overrides are empty for the map player.
    /// </summary>
    public override void startPlayerWithParticle (PlayerParticleTypes id)
	{
	}
	public override void initializePlayer ()
	{
	}

	public override void restartPlayer (SaveWorld worldSave, Vector2 playerNewPosition)
	{
	}
}
