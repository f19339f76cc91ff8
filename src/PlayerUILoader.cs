/*
 * Loads player images from Resources by player ID, clamping negative IDs to 0.
 */
using UnityEngine;

public static class PlayerUILoader
{
	public static Texture2D loadPlayerTexture(int playerID)
	{
		// Example: ID -3 loads "Players/UI/digger_0".
		if (playerID < 0)
		{
			playerID = 0;
		}
		return (Texture2D)Resources.Load("Players/UI/digger_" + playerID, typeof(Texture2D));
	}

	public static Sprite loadPlayerSprite(int playerID)
	{
		if (playerID < 0)
		{
			playerID = 0;
		}
		Texture2D texture2D = loadPlayerTexture(playerID);
		// The sprite covers the whole texture, with its pivot at the center.
		return Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
	}
}
