using UnityEngine;

/// <summary>
/// Abstract scene controller whose overrides do nothing. Its Awake stores the static instance, and
/// updateTeleportButton and the open* methods are left to subclasses.
/// </summary>
public abstract class PCSceneController : UIBaseController {
	protected static PCSceneController instance = null;

	private void Awake() {
		CtrlID = System.Guid.NewGuid().ToString();
		instance = this;
		TORVOROBaseAbstract.d("====== Creating " + GetType ().Name + " instance =====");
		onAwake();
	}

	public override void updateBaseBuildButton(bool buildBase, bool enterBase) {
	}

	protected override void onAwake() {
	}

	public override void hideAllUI() {
	}

	public override void enableAllUIForCreate() {
	}

	public static PCSceneController get() {
		return instance;
	}
}
