/*
 * Builds the main world's tile grid as a fixed pool of mapX times mapY Field objects, cloned from
 * a template and handed to the replaceable-grid base class. The tile size comes from
 * GC.worldBoxSize and is set before the subclass's onAwake. repositionWorld turns the tracked
 * position into cell indexes and forces all tiles to update. updateItem reinitializes each field
 * for its new cell, passing true where the small map passes false.
 */
using UnityEngine;

public abstract class MapXY : IMapXYReplaceable
{
	public GameObject worldParentObj = null;

	public Field oneLineXObj;

	// ========================================

	private void Awake() {
	    oneObjectSize = GC.worldBoxSize;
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

		// For example, 12 by 10 gives 120 pooled fields, all initialized at cell 0,0 until
		// positioned.
		int listCount = mapX * mapY;
		for (int i = 0; i < listCount; i++)
		{
			GameObject newLineObj = Instantiate(oneLineXObj.gameObject);

			Field mb = newLineObj.GetComponent<Field>();
			mb.initAsField(0, 0, false);
			addObject(mb);

			newLineObj.transform.SetParent(worldParentObj.transform);
			newLineObj.transform.localScale = new Vector3(1, 1, 1);
			newLineObj.SetActive(true);
		}

		oneLineXObj.gameObject.SetActive(false);
		initReplacebleList();
	}

	public void repositionWorld()
	{
		// Cell index is position divided by tile size, truncated, e.g. y 7.9 with a height of 1
		// gives 7.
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

		Field block = (Field) objectToUpdate;

		block.initAsField(newPosX, newPosY, true);
	}		
}
