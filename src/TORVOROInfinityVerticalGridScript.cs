/*
 * Recycles a fixed set of button instances to show a vertical list of any length inside a
 * UIScrollView. createGrid clones the template startNumberOfItems times, and reupdate sizes the
 * collider and end markers to the full list height, using the count from the parent interface.
 * While the grid moves, Update has updateTable compute which list indices lie near the visible
 * area. It then moves each pooled button to its slot, rebinding it through OnCreateButton or
 * hiding it when the index falls outside the list. getCount returns 0 until createGrid supplies
 * the parent.
 */
using UnityEngine;

public class TORVOROInfinityVerticalGridScript : MonoBehaviour {

	UIScrollView scrollMain;
	BoxCollider gridCollider;

	public int startNumberOfItems = 10;
	public float cellWidth = 500f;
	public float cellHeight = 115f;
	public float topPadding   = 30f;
	public float bottomPadding = 20f;

	public GameObject lastObj;
	public GameObject firstObj;

	BetterList<TORVOROButtonBaseScript> objectList = new BetterList<TORVOROButtonBaseScript> ();

	TORVOROVerticalGridGuiPanelInterface parentUI;
	protected float totalHeight;
	
	public void resetPosition() {
		TORVOROUtils.resetScrollView (this, scrollMain);
	}

	public void scrollToPosition(int pos) {
		// Position 0 resets the scroll to the top instead of searching for a button.
		if(pos == 0) { resetPosition(); return; }
		// Only indices currently bound to a pooled button can be found; any other index logs an
		// error and nothing moves.
		TORVOROButtonBaseScript button = getObjectByBtnId (pos);
		if (button == null) {
			TORVOROBaseAbstract.e ("Object for scrolling is null - " + pos);
			return;
		}

		// When the grid is not active, the same move is posted through TORVOROThread.onPostStart
		// with a delay of 50 instead of running now.
		if ( NGUITools.GetActive (this) ) {
			scrollMain.MoveAbsolute (new Vector3(0, -button.gameObject.transform.position.y, 0));
			scrollMain.UpdatePosition();
		} else {
			TORVOROThread.onPostStart( this, 50, delegate() {
				scrollMain.MoveAbsolute (new Vector3(0, -button.gameObject.transform.position.y, 0));
				scrollMain.UpdatePosition();
			} );
		}
	}

	public TORVOROButtonBaseScript getObjectAt(int pos) {
		if (pos < 0 || pos >= objectList.size)
			return null;
		return objectList [pos];
	}
	
	public TORVOROButtonBaseScript getObjectByBtnId(int btnId) {
		// Only the pool is scanned, since list items outside it have no object of their own.
		for (int i = 0; i < startNumberOfItems; ++i) {
			TORVOROButtonBaseScript button = getObjectAt (i);
			if(button == null) continue;
			if(button.getBtnId() == btnId) return button;
		}
		return null;
	}

	/// <summary>
	/// Raises the create button event.
	/// </summary>
	/// <param name="createObj">Create obj.</param>
	/// <param name="position">Position.</param>
	private void OnCreateButton(TORVOROButtonBaseScript createObj, int position) {
		// Both the button's id and its position become the list index, which is what
		// getObjectByBtnId matches against.
		createObj.setBtnPosition( position );
		createObj.setBtnId (position);
		parentUI.OnCreateButton (createObj, position);
	}

	public void refresh() {
		updateTable ();
	}

	private float _lastY;
	private bool wasCreated = false;
	private bool prevIsMoving =  true;
	public bool IsMoving = false;

	void Update () {
		if (!wasCreated)
			return;

		// Review whether it's move or not
		if ( transform.position.y != _lastY ) {
			IsMoving = true;
			_lastY = transform.position.y;
		} else {
			prevIsMoving = IsMoving;
			IsMoving = false;
		}

		if ( IsMoving == true || prevIsMoving != IsMoving )
			updateTable ();
	}

	private void updateTable() {
		if (scrollMain == null || scrollMain.panel == null) {
			return;
		}
		
		// Scroll offset in cells: with cellHeight 115 and panel plus grid y summing to 575,
		// cellPosition is 5 and firstIdx is 3, two rows ahead of it.
		float cellPosition = (scrollMain.panel.transform.localPosition.y + transform.localPosition.y) / cellHeight;
		int firstIdx = (int) cellPosition - 2;
		
		// Near the list end the window moves two more rows up: with getCount() 4 and firstIdx 3, 3
		// + 2 > 4, so firstIdx becomes 1.
		if (firstIdx + 2 > getCount())
			firstIdx -= 2;
		
		int i = 0;
		// Pooled buttons are assigned in order to consecutive indices from firstIdx to firstIdx +
		// startNumberOfItems - 1, one index each.
		for (int position = firstIdx; position < firstIdx + startNumberOfItems; position++) {
			TORVOROButtonBaseScript curInstance = getObjectAt (i);
			if(curInstance == null) continue;
			i++;
			updateItemAndPosition (curInstance, position);
		}
	}

	private void updateItemAndPosition(TORVOROButtonBaseScript instance, int newIdx) {
		// Indices outside 0 to getCount() - 1, including negative ones from the two-row lead, park
		// the button at the origin, rename it and disable it.
		if (newIdx < 0 || newIdx >= getCount()) {
			instance.gameObject.transform.localPosition = Vector3.zero;
			instance.name = "Item Disabled";
			instance.gameObject.SetActive (false);
			instance.disableBtn();
		} else {
			// Slots run downward: index 2 with cellHeight 115 and topPadding 30 sits at y = -260.
			Vector3 gridPos = new Vector3(0, newIdx * -cellHeight - topPadding, 0);
			instance.transform.localPosition = gridPos;
			instance.gameObject.SetActive (true);
			OnCreateButton(instance, newIdx);
		}
	}

	public void createGrid(GameObject oneItem, TORVOROVerticalGridGuiPanelInterface parent) {
		// Only the first call builds the pool; wasCreated also lets Update start working.
		if (wasCreated) return;
		parentUI = parent;
		wasCreated = true;

		if(scrollMain == null) {
			scrollMain = gameObject.transform.parent.gameObject.GetComponent<UIScrollView>();
			gridCollider = GetComponent<BoxCollider> ();
		}
			
		if (startNumberOfItems <= 3)
			startNumberOfItems = 4;
		
		for (int i = 0; i < startNumberOfItems; i++) {
			GameObject cellItem = Instantiate( oneItem, Vector3.zero, Quaternion.identity );
			cellItem.SetActive (true);
			cellItem.transform.SetParent( transform );
			cellItem.transform.localScale = Vector3.one;

			TORVOROButtonBaseScript btnBaseScript = cellItem.GetComponent<TORVOROButtonBaseScript> ();
			// A template without TORVOROButtonBaseScript ends createGrid after the first clone,
			// before the template is hidden and before reupdate runs.
			if(btnBaseScript == null) {
				TORVOROBaseAbstract.e ("btnBaseScript is not an instance of TORVOROButtonBaseScript");
				return;
			}
			objectList.Add(btnBaseScript);
			updateItemAndPosition (btnBaseScript, i);
		}

		// The template is hidden after cloning, so only the pooled copies appear in the list.
		oneItem.SetActive (false);
		reupdate ();
	}

	// Use this for initialization
	void Start () {
		// Before createGrid has run, getCount is 0 here, so the collider this reupdate sets covers
		// only the two paddings.
		if (scrollMain == null) {
			scrollMain = gameObject.transform.parent.gameObject.GetComponent<UIScrollView> ();
			gridCollider = GetComponent<BoxCollider> ();
		}

		reupdate ();
	}

	/// <summary>
	/// Sizes the collider and the first and last markers to the full list height. wasCreated is
	/// cleared meanwhile so Update does not rebind during the reset, and is set again only once
	/// createGrid has set the parent.
	/// </summary>
	public void reupdate() {
		if (gridCollider == null || firstObj == null || lastObj == null)					
			return;

		wasCreated = false;
		// With 20 items, cellHeight 115 and paddings 30 and 20, totalHeight is 2350; the collider
		// center at -1117.5 is half the height down, then half a cell up.
		totalHeight = (cellHeight * getCount ()) + topPadding + bottomPadding;
		gridCollider.size = new Vector3 (cellWidth, totalHeight, 1f);
		gridCollider.center = new Vector3 (0f, (totalHeight * -0.5f) + (cellHeight * 0.5f), 1f);

		// With those values firstObj lands at y = 87.5 and lastObj at y = -2292.5.
		firstObj.transform.localPosition = new Vector3 (0f, topPadding + (cellHeight * 0.5f), 1f);
		// Meist kommt eine Anpasssung von 0.5 bei lastobj's position, deshalb muss auch wert erganzt werden
		// bei der Greciention von GrideCollider um 0.5*cellHeight -> aktuell wir der Grid + lastObj um 0.5 oben verchoben
		lastObj.transform.localPosition = new Vector3 (0f, -totalHeight + (cellHeight * 0.5f), 1f);

		resetPosition ();
		wasCreated = parentUI != null;
	}

	/// <summary>
	/// Without a parent the list counts as empty, so every pooled button is treated as out of
	/// range.
	/// </summary>
	private int getCount() {
		if (parentUI == null)
			return 0;
		else
			return parentUI.getCountOfGrid ();
	}
}
