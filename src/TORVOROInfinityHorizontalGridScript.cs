/*
 * Recycles a fixed pool of button instances across a longer horizontally scrolling list.
 * createGrid instantiates the pool, and reupdate sizes the collider and end markers. Each frame,
 * Update watches the grid's world x; while it moves, and once when it stops, updateTable maps the
 * pool onto a window of indices. Each mapped button is placed and handed to the parent panel to
 * fill. Items run toward negative x, one cellWidth apart.
 */
using UnityEngine;
using System.Collections.Generic;//List

public class TORVOROInfinityHorizontalGridScript : MonoBehaviour
{
    /// <summary>
    /// Pool size; createGrid raises values below 4 to 4.
    /// </summary>
    public int startNumberOfItems = 10;
    public float cellWidth = 80f;
    public float cellHeight = 400f;
    public float topPadding = 30;
    public float bottomPadding = 20;

    /// <summary>
    /// End markers placed by reupdate at both ends of the list; reupdate does nothing without them.
    /// </summary>
    public GameObject lastObj; // Reference to the last panel on the scroll down list
    public GameObject firstObj; // Reference to the first panel on the scroll down list

    private UIScrollView scrollMain;
    private BoxCollider gridCollider;
    private TORVOROHorizontalGridGuiPanelInterface parentUI;

	List<TORVOROButtonBaseScript> objectList = new List<TORVOROButtonBaseScript>();

    protected float totalWidth = 0;

    public bool IsMoving = false; // Whether the scrollView is currently moving
    /// <summary>
    /// Movement state carried over from the previous frame; it lets updateTable run once more on
    /// the frame scrolling stops.
    /// </summary>
    private bool prevIsMoving = true;

    private float _lastX;

    /// <summary>
    /// Set once createGrid has run, and Update does nothing until then; reupdate clears it while
    /// resizing.
    /// </summary>
    private bool wasCreated = false;

    /// <summary>
    /// Resets the panel dragging springpanel back to its starting position
    /// </summary>
    public void resetPosition()
    {
        TORVOROUtils.resetScrollView(this, scrollMain);
    }

	public void refresh(){
		updateTable();
	}

    public void scrollToPosition(int pos)
    {
        if (pos == 0)
        {
            resetPosition();
            return;
        }

       // Looks the button up by its data index among the pooled items, so only an index currently
       // in the window is found.
       TORVOROButtonBaseScript button = getObjectByBtnId(pos);
		if(button == null){
			TORVOROBaseAbstract.e("Object for scrolling is null - " + pos);
			return;
		}
      
        if (NGUITools.GetActive(this))
        {
            scrollMain.MoveAbsolute(new Vector3(-button.gameObject.transform.position.x, 0f, 0f));
            scrollMain.UpdatePosition();
        }
        else
        {
		
			// While the grid is inactive, the move waits 50 ms through TORVOROThread.
			TORVOROThread.onPostStart(this, 50, ()=>{
				scrollMain.MoveAbsolute(new Vector3(-button.gameObject.transform.position.x, 0f, 0f));
                scrollMain.UpdatePosition();
				
			});
        }
    }
	
	public TORVOROButtonBaseScript getObjectAt(int pos){
		
		if(pos < 0 || pos >= objectList.Count)
			return null;
		
		return objectList[pos];
	}
	
	public TORVOROButtonBaseScript getObjectByBtnId(int btnId){
		// Scans the first startNumberOfItems pool entries; objectList holds at most that many.
		for(int i=0;i<startNumberOfItems;i++){
			TORVOROButtonBaseScript button = getObjectAt(i);
			if(button == null)
				continue;
			if(button.getBtnId() == btnId){
				return button;
			}
		}
		
		return null;
	}

    private void OnCreateButton(TORVOROButtonBaseScript createObj, int position)
    {
        createObj.setBtnPosition(position);
        createObj.setBtnId(position);
        parentUI.OnCreateButton(createObj, position);
    }


    void Update()
    {
        if (!wasCreated)
            return;

        if (transform.position.x != _lastX)
        {
            IsMoving = true;
            _lastX = transform.position.x;
        }else
        {
            // Example: a moving frame sets IsMoving true. The first still frame copies true into
            // prevIsMoving and sets IsMoving false, so they differ and the table updates once.
            // Later still frames leave both false.
            prevIsMoving = IsMoving;
            IsMoving = false;
        }

        if (IsMoving || prevIsMoving != IsMoving)
        {
            updateTable();
        }

    }
	
	void updateTable(){
		if (scrollMain == null || scrollMain.panel == null)
            return;

        // Example: cellWidth 80 and a combined x of 400 give offset 5, so itemOffset is 3 and the
        // window starts two cells before the computed one.
        float offset = (scrollMain.panel.transform.localPosition.x + transform.localPosition.x) / (cellWidth );
        int itemOffset = (int)offset - 2;
        
        // Near the end of the data, the window is pulled back two more cells.
        if (itemOffset + 2 > getCount())
        {
            itemOffset -= 2;
        }
		
		int iterator = 0;
		
        // Runs startNumberOfItems + 1 times, but only existing pool entries advance iterator; once
        // the pool is used up, the remaining iterations are skipped. Example: a pool of 10 and
        // itemOffset 3 give instances 0 to 9 the indices 3 to 12.
        for (int i = itemOffset; i <=itemOffset+startNumberOfItems; i++)
        {
			TORVOROButtonBaseScript instance = getObjectAt(iterator);
			if(instance == null)
				continue;
			
			iterator ++;
			updateItemAndPosition(instance, i);
		}
	}
	
	private void updateItemAndPosition(TORVOROButtonBaseScript instance, int newIdx)
    {
		// Indices outside 0 to count-1 hide the instance and reset its ids to -99.
		if (newIdx < 0 || newIdx >= getCount())
        {
			instance.gameObject.transform.localPosition = Vector3.zero;
			instance.name = "Item Disabled";
			instance.gameObject.SetActive(false);
			instance.disableBtn();
			return;
		}

        // Example: index 3, cellWidth 80 and topPadding 30 give x = -270.
        Vector3 localPosition = new Vector3((newIdx)  * -cellWidth - topPadding, 0f, 0f);
        instance.transform.localPosition = localPosition;
        instance.gameObject.SetActive(true);
        OnCreateButton(instance, newIdx);
        
    }
	
	public void createGrid(GameObject oneItem, TORVOROHorizontalGridGuiPanelInterface parent)
    {
        if (wasCreated)
            return;

        // parentUI is set before the pool is built because updateItemAndPosition reads the count
        // from it.
        parentUI = parent;
        wasCreated = true;

        if(scrollMain == null){
			// The UIScrollView is taken from the parent object.
			scrollMain = gameObject.transform.parent.gameObject.GetComponent<UIScrollView>();
			gridCollider = GetComponent<BoxCollider>();
		}
		
		if(startNumberOfItems < 4)
        {
			startNumberOfItems = 4;
		}
		
		for(int i=0;i<startNumberOfItems;i++)
        {
			var go = Instantiate(oneItem, Vector3.zero, Quaternion.identity);
            go.SetActive(true);
            go.transform.SetParent(transform);
            go.transform.localScale = Vector3.one;

            
            TORVOROButtonBaseScript btnBaseScript = go.GetComponent<TORVOROButtonBaseScript>();
            // A template without the button script stops the build after logging, leaving the pool
            // partly filled.
            if(btnBaseScript == null){
				TORVOROBaseAbstract.e("btnBaseScript is not an instance of TORVOROButtonBaseScript");
				return;
			}
			objectList.Add(btnBaseScript);
			updateItemAndPosition(btnBaseScript, i);
			
		}
        // The template itself is hidden; only the clones are shown.
        oneItem.SetActive(false);

        reupdate();
    }

    void Start()
    {
		if(scrollMain == null){
			scrollMain = gameObject.transform.parent.gameObject.GetComponent<UIScrollView>();
			gridCollider = GetComponent<BoxCollider>();
		}

        reupdate();
    }


    public void reupdate()
    {
        //this values will be change again
        if(gridCollider == null || firstObj == null || lastObj == null)
            return;

        wasCreated = false;

        // Example: cellWidth 80, 20 items and paddings 30 and 20 give totalWidth 1650, collider
        // centre x -785, firstObj at x 70 and lastObj at x -1610.
        totalWidth = cellWidth * getCount() + topPadding + bottomPadding;

        //Setup stuff
        gridCollider.size = new Vector3(totalWidth, cellHeight, 1f);
        gridCollider.center = new Vector3(totalWidth * -0.5f + cellWidth * 0.5f, 0, 1f);
        //setup objects:
        firstObj.transform.localPosition = new Vector3(topPadding + cellWidth * 0.5f,0, 1);
        lastObj.transform.localPosition = new Vector3(-totalWidth + cellWidth * 0.5f, 0, 1);

        resetPosition();

        wasCreated = true;
    }

    int getCount()
    {
        // Depends on parentUI, which createGrid sets.
        return parentUI.getCountOfGrid();
    }

}
