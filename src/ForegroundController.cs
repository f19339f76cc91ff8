/*
 * Creates the parallax foreground for the current world part from a Resources prefab and wires it
 * to a moving object and a camera.
 */
using System;
using UnityEngine;

public static class ForegroundController
{
	public static EZParallax loadForegroundFor(Transform parent, GameObject movableObject, GameObject camera)
	{
		if (movableObject == null || camera == null)
		{
			TORVOROBaseAbstract.e("Loading foreground - camera or movable object are null");
			return null;
		}
		string prefabName = "Ice";
		int worldPart = PlayerController.world().worldPart;
		// World part 0 loads "Foregrounds/IceTop". Any other value loads "Foregrounds/IceBottom".
		prefabName = ((worldPart != 0) ? (prefabName + "Bottom") : (prefabName + "Top"));
		EZParallax eZParallax = loadResource("Foregrounds/" + prefabName);
		if (eZParallax == null)
		{
			TORVOROBaseAbstract.e("Resource foreground doesn't have exparalax object as top...");
			return null;
		}
		eZParallax.transform.SetParent(parent);
		eZParallax.transform.localScale = new Vector3(1f, 1f, 1f);
		eZParallax.transform.position = new Vector3(0f, 0f, 0f);
		eZParallax.name = "Foreground";
		// The player and camera are assigned before InitializeParallax, which runs last after
		// parenting and placement.
		eZParallax.AssignPlayer(movableObject, false);
		eZParallax.AssignCamera(camera, false);
		eZParallax.InitializeParallax();
		return eZParallax;
	}

	private static EZParallax loadResource(string resource)
	{
		GameObject prefab = (GameObject)Resources.Load(resource, typeof(GameObject));
		GameObject foreground = UnityEngine.Object.Instantiate(prefab);
		if (foreground == null)
		{
			TORVOROBaseAbstract.e("Resource foreground doesn't exist: " + resource);
			return null;
		}
		return foreground.GetComponent<EZParallax>();
	}
}
