/*
 * Builds the small-map tile grid as a fixed pool of mapX times mapY MapField objects. The pool is
 * cloned from a template and handed to the replaceable-grid base class. The tile size is set from
 * GC.mapBoxSize before the subclass's onAwake runs, and the grid is built after it.
 * repositionWorld converts the tracked object's position into cell indexes and forces every tile
 * to update. updateItem then reinitializes each pooled field for its new cell.
 */
using UnityEngine;

public abstract class MapSmallWorldXY : IMapXYReplaceable
{
	public GameObject worldParentObj = null;

	public MapField oneLineXObj;

	// ========================================

	private void Awake() {
		oneObjectSize = GC.mapBoxSize;
	    onAwake();
		createGameWorld();
	}

    public abstract void onAwake();

    // =====================================================

	protected void createGameWorld()
	{
		updateNumberPerSecond = 24f;

		prevPositionX = 0;
		prevPositionY = 0;

		// For example, a 10 by 8 map clones 80 fields. All of them start at cell 0,0 until the
		// first update moves them.
		int listCount = mapX * mapY;
		for (int i = 0; i < listCount; i++)
		{
			GameObject newLineObj = Instantiate(oneLineXObj.gameObject);

			MapField mb = newLineObj.GetComponent<MapField>();
			mb.initAsField(0, 0, false);
			addObject(mb);

			newLineObj.transform.SetParent(worldParentObj.transform);
			newLineObj.transform.localScale = new Vector3(1, 1, 1);
			newLineObj.SetActive(true);
		}

		// The template is hidden after cloning so it does not show up as an extra tile.
		oneLineXObj.gameObject.SetActive(false);
		initReplacebleList();
	}

	public void repositionWorld()
	{
		// Position divided by tile size, truncated to int, e.g. x 12.5 with a 0.5 width gives cell
		// 25.
		prevPositionX = (int) (movableObject.position.x / getObjectWidth());
		prevPositionY = (int) (movableObject.position.y / getObjectHeight());

		forceUpdateAll();
	}

	public override void updateItem(IReplacebleXYObject objectToUpdate, int newPosX, int newPosY)
	{
		if (objectToUpdate == null)
		{
			return;
		}

		MapField block = (MapField) objectToUpdate;

		block.initAsField(newPosX, newPosY, false);
	}
}
