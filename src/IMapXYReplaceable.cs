using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A grid of mapX * mapY pooled objects that covers the cells around movableObject. Each object
/// owns the cells equal to its slot modulo the grid size, so only the objects whose cell left the
/// view are moved. Cell (x, y) spans x * width to (x + 1) * width and its object sits at its centre; y is negative below the
/// surface.
/// </summary>
public abstract class IMapXYReplaceable : TORVOROCustomTimeRefreshScript
{
	public int mapX = 15;
	public int mapY = 11;

	public Transform movableObject;

	protected Vector2 oneObjectSize;
	protected int prevPositionX;
	protected int prevPositionY;

	private List<IReplacebleXYObject> objects = new List<IReplacebleXYObject>();
	private int[] cellX;
	private int[] cellY;

	public abstract void updateItem(IReplacebleXYObject objectToUpdate, int newPosX, int newPosY);

	public abstract void onRefreshWorldItems();

	protected abstract void refreshReplacableField(IReplacebleXYObject ro);

	protected abstract void updateActionForReplacableField(IReplacebleXYObject ro);

	protected void addObject(IReplacebleXYObject ro)
	{
		objects.Add(ro);
	}

	protected void initReplacebleList()
	{
		cellX = new int[objects.Count];
		cellY = new int[objects.Count];
		forceUpdateAll();
	}

	public float getObjectWidth()
	{
		return oneObjectSize.x;
	}

	public float getObjectHeight()
	{
		return oneObjectSize.y;
	}

	public void forceUpdateAll()
	{
		placeObjects(true);
	}

	public IReplacebleXYObject getFieldFor(int x, int y)
	{
		if (cellX == null)
		{
			return null;
		}
		int slot = getSlotFor(x, y);
		if (cellX[slot] != x || cellY[slot] != y)
		{
			return null;
		}
		return objects[slot];
	}

	public override void customUpdate()
	{
		if (cellX == null || movableObject == null)
		{
			return;
		}
		prevPositionX = (int)(movableObject.position.x / getObjectWidth());
		prevPositionY = (int)(movableObject.position.y / getObjectHeight());
		placeObjects(false);

		if (Time.timeScale > 0)
		{
			for (int i = 0; i < objects.Count; i++)
			{
				updateActionForReplacableField(objects[i]);
			}
		}
		onRefreshWorldItems();
	}

	private int getSlotFor(int x, int y)
	{
		int sx = ((x % mapX) + mapX) % mapX;
		int sy = ((y % mapY) + mapY) % mapY;
		return sy * mapX + sx;
	}

	private void placeObjects(bool force)
	{
		if (cellX == null)
		{
			return;
		}
		int startX = prevPositionX - mapX / 2;
		int startY = prevPositionY - mapY / 2;
		for (int y = startY; y < startY + mapY; y++)
		{
			for (int x = startX; x < startX + mapX; x++)
			{
				int slot = getSlotFor(x, y);
				IReplacebleXYObject ro = objects[slot];
				if (!force && cellX[slot] == x && cellY[slot] == y)
				{
					refreshReplacableField(ro);
					continue;
				}
				cellX[slot] = x;
				cellY[slot] = y;
				ro.transform.position = new Vector3((x + 0.5f) * getObjectWidth(), (y + 0.5f) * getObjectHeight(), ro.transform.position.z);
				ro.clearObject();
				updateItem(ro, x, y);
			}
		}
	}
}
