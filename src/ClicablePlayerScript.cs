/*
 * Shows a clickable UI copy of a digger. The prefab is loaded from Resources under
 * "Players/digger_" plus the id. Its gameplay components and Animator are removed, it is moved
 * onto the UI layer, and it is given a fixed scale and position under this object. PlayerForUI
 * then wraps its Spine skeleton. Clicks are forwarded to that PlayerForUI.
 */
using UnityEngine;

public class ClicablePlayerScript : MonoBehaviour {
	
	private GameObject playerForUI;
	private PlayerForUI playerAnimator;
	/// <summary>
	/// Starts at -1 so the first call with any non-negative id loads a model.
	/// </summary>
	private int prevPlayerID = -1;

	public void loadPlayer(int playerID = 0){
		// prevPlayerID is stored before loading, so a load that fails is not retried on a later
		// call with the same id.
		if(prevPlayerID == playerID){
			return;
		}
		if(playerForUI != null){
			Destroy(playerForUI.gameObject);
			playerForUI = null;
		}
		prevPlayerID = playerID;

		try{
			playerForUI = Instantiate(Resources.Load("Players/digger_" + playerID,
			                      typeof(GameObject))) as GameObject;
			if(playerForUI == null){
				return;
			}
			playerForUI.name = "ActiveDigger";
			MoveToLayer(playerForUI.transform, LayerMask.NameToLayer("UI"));
			Destroy(playerForUI.GetComponent<PlayerCheckCollision>());
			Destroy(playerForUI.GetComponent<PlayerActionChecker>());
			Destroy(playerForUI.GetComponent<DiggerMove>());
			playerForUI.transform.SetParent(gameObject.transform);
			playerForUI.transform.localScale = new Vector3(160,160,1);
			playerForUI.transform.localPosition = new Vector3(37,-30,0);
			GameObject playerObject = playerForUI.transform.Find("digger").gameObject;

			Destroy(playerObject.GetComponent<Animator>());
			Destroy(playerObject.GetComponent<DiggerAnimations>());
			playerAnimator = playerForUI.AddComponent<PlayerForUI>();
			playerAnimator.createPlayer(playerObject.GetComponent<Spine.Unity.SkeletonAnimation>());
		}catch{
			Destroy(playerForUI);
			playerForUI = null;
			playerAnimator = null;
			TORVOROBaseAbstract.e("ClicablePlayerScript - Player doesn't exist! - " + playerID);
		}
	}

	/// <summary>
	/// Walks the whole hierarchy recursively, setting the layer on every object and putting every
	/// MeshRenderer on the "UI" sorting layer at order 10.
	/// </summary>
	private void MoveToLayer(Transform root, int layer)
	{
		MeshRenderer mr = root.gameObject.GetComponent<MeshRenderer>();
		if(mr != null){
			mr.sortingOrder = 10;
			mr.sortingLayerName = "UI";
		}

		root.gameObject.layer = layer;

		foreach(Transform child in root) //use built-in Transform class enumerator
		{
			MoveToLayer(child, layer); //Apply the function recursively
		}
	}
	
	public void onClickedPlayer(){
		// Clicks before a successful load are ignored.
		if(playerAnimator == null || playerForUI == null){
			return;
		}

		playerAnimator.onClicked();

	}
}
