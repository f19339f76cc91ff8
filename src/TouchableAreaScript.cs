/*
 * Each frame, tests whether a moving object lies over a bright pixel of a mask texture and calls
 * onEnd when it does.
 */
using UnityEngine;

public class TouchableAreaScript : MonoBehaviour
{
	public Texture2D mainSprite;

	public GameObject movableObject;

	public Vector2 scaleCamera;

	public Vector2 scaleTexture;

	private void Start()
	{
		// Converts screen pixels to a 1024 by 768 reference size.
		float x = 1024f / UICamera.mainCamera.pixelWidth;
		float y = 768f / UICamera.mainCamera.pixelHeight;
		scaleCamera = new Vector2(x, y);
		scaleTexture = new Vector2(0.9174312f, 0.92348284f);
	}

	private void OnPress(bool touch)
	{
		if (!touch)
		{
			onEnd();
		}
	}

	private void Update()
	{
		Vector2 movablePos = UICamera.mainCamera.WorldToScreenPoint(movableObject.transform.position);
		Vector2 posInArea = UICamera.mainCamera.WorldToScreenPoint(base.transform.position);
		// The object's offset from this area's screen position, used only when both parts are
		// non-negative.
		posInArea = movablePos - posInArea;
		if (!(posInArea.x < 0f) && !(posInArea.y < 0f))
		{
			posInArea = new Vector2(posInArea.x * scaleCamera.x, posInArea.y * scaleCamera.y);
			posInArea = new Vector2(posInArea.x * scaleTexture.x, posInArea.y * scaleTexture.y);
			// Samples only offsets below 600 by 350 and calls onEnd when the mask's red channel is
			// above 0.7.
			if (!(posInArea.x >= 600f) && !(posInArea.y >= 350f) && mainSprite.GetPixel((int)posInArea.x, (int)posInArea.y).r > 0.7f)
			{
				onEnd();
			}
		}
	}

	public void onEnd()
	{
	}
}
