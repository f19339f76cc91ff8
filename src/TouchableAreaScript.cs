using UnityEngine;

/// <summary>
/// Ends the touch when the movable object reaches a bright pixel of the mask texture, or when the
/// press is released.
/// </summary>
public class TouchableAreaScript : MonoBehaviour
{
	public Texture2D mainSprite;

	public GameObject movableObject;

	public Vector2 scaleCamera;

	public Vector2 scaleTexture;

	private void Start()
	{
		// Scales screen pixels to the 1024x768 reference layout; on a 2048-wide screen x becomes
		// 0.5.
		float x = 1024f / (float)UICamera.mainCamera.pixelWidth;
		float y = 768f / (float)UICamera.mainCamera.pixelHeight;
		scaleCamera = new Vector2(x, y);
		// Fixed factors mapping the reference layout onto the mask texture's own pixel size.
		float x2 = 0.9174312f;
		float y2 = 0.92348284f;
		scaleTexture = new Vector2(x2, y2);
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
		Vector2 vector = UICamera.mainCamera.WorldToScreenPoint(movableObject.transform.position);
		Vector2 vector2 = UICamera.mainCamera.WorldToScreenPoint(base.transform.position);
		vector2 = vector - vector2;
		// Only positions above and right of this area's origin map onto the texture.
		if (!(vector2.x < 0f) && !(vector2.y < 0f))
		{
			vector2 = new Vector2(vector2.x * scaleCamera.x, vector2.y * scaleCamera.y);
			vector2 = new Vector2(vector2.x * scaleTexture.x, vector2.y * scaleTexture.y);
			// Limits reads to a 600x350 region of the texture; a red channel above 0.7 marks a
			// hit.
			if (!(vector2.x >= 600f) && !(vector2.y >= 350f) && mainSprite.GetPixel((int)vector2.x, (int)vector2.y).r > 0.7f)
			{
				onEnd();
			}
		}
	}

	public void onEnd()
	{
	}
}
