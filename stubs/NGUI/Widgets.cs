// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UI2DSprite, UITexture, UIPanel, UIFont, NGUIText): they keep what the game sets; nothing is drawn.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	private float rectAlpha = 1f;

	public virtual float alpha {
		get { return rectAlpha; }
		set { rectAlpha = value; }
	}
}

public class UIWidget : UIRect
{
	public Color color = Color.white;

	public override float alpha {
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UIPanel : UIRect
{
}

public class UIFont : MonoBehaviour
{
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Crispness { Never, OnDesktop, Always }

	public string text = "";
	public UIFont bitmapFont;
	public int fontSize = 16;
	public NGUIText.Alignment alignment;
	public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;
	public Effect effectStyle;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;
	public int maxLineCount;

	/// <summary>
	/// Does nothing here; in NGUI it copies this label's font, size and effect settings into
	/// NGUIText before text is measured.
	/// </summary>
	public void UpdateNGUIText()
	{
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
	public bool applyGradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.white;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
