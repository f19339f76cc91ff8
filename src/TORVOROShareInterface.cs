using UnityEngine;

/// <summary>
/// Panel that can share a text with a picture through the platform's share sheet.
/// </summary>
public class TORVOROShareInterface : TORVOROGuiPanelInterface
{
	protected void shareMediaWithPhoto(string text, Texture2D photo)
	{
		TORVOROBaseAbstract.d("Sharing: " + text);
		UM_ShareUtility.ShareMedia(TORVORO.instance().gameName, text, photo);
	}
}
