// Stand-in for the EZParallax plug-in: keeps the player and camera it is given; no layer moves.
using UnityEngine;

public class EZParallax : MonoBehaviour
{
	public GameObject player { get; private set; }
	public GameObject parallaxCamera { get; private set; }
	public bool initialized { get; private set; }

	public void AssignPlayer(GameObject newPlayer, bool reinitialize)
	{
		player = newPlayer;
	}

	public void AssignCamera(GameObject newCamera, bool reinitialize)
	{
		parallaxCamera = newCamera;
	}

	public void InitializeParallax()
	{
		initialized = true;
	}
}
