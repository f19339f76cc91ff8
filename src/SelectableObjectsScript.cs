/*
 * Makes a city building clickable. A press scales and tints it, and a release over it opens the
 * building in CitySC. Dragging the pointer more than 100 pixels from the press point cancels the
 * click.
 */
using UnityEngine;

public class SelectableObjectsScript : MonoBehaviour
{
	private bool cancel;

	public BuildingInMapType objectID = BuildingInMapType.BuildingBlacksmith;

	private float mouseOffset = 100f;

	private Vector2 startClickedPoint = new Vector2(999f, 999f);

	private Vector3 startScale;

	private Vector3 endScale;

	private float scaleOffset;

	private Color normalColor = Color.white;

	private Color endColor = new Color(0.75f, 0.75f, 0.75f);

	private SpriteRenderer buildingRenderer;

	private void Awake()
	{
		buildingRenderer = transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>();
		startScale = base.transform.localScale;
		endScale = new Vector3(startScale.x + scaleOffset, startScale.y + scaleOffset, 1f);
	}

	private void OnMouseDown()
	{
		// Presses are ignored while CitySC does not allow camera movement.
		if (!CitySC.get().canMoveCamera())
		{
			return;
		}
		base.transform.localScale = endScale;
		buildingRenderer.color = endColor;
		cancel = false;
		startClickedPoint = Input.mousePosition;
	}

	private void OnMouseUp()
	{
		base.transform.localScale = startScale;
		buildingRenderer.color = normalColor;
		// Resets the press point to the same far-off value it starts with.
		startClickedPoint = new Vector2(999f, 999f);
	}

	private void OnMouseUpAsButton()
	{
		if (!cancel && CitySC.get().canMoveCamera())
		{
			CitySC.get().openFromCity(objectID);
		}
	}

	private void OnMouseDrag()
	{
		if (!cancel && CitySC.get().canMoveCamera())
		{
			Vector2 mousePosition = Input.mousePosition;
			// Example: pressed at (200, 300), a drag to (301, 300) gives 301 - 100 > 200, so the
			// click is cancelled and the building's look is restored.
			if (mousePosition.x - mouseOffset > startClickedPoint.x || mousePosition.x + mouseOffset < startClickedPoint.x || mousePosition.y - mouseOffset > startClickedPoint.y || mousePosition.y + mouseOffset < startClickedPoint.y)
			{
				cancel = true;
				OnMouseUp();
			}
		}
	}
}
