using UnityEngine;

/// <summary>
/// Base of the sprite catalogues: sprites is indexed by GameIds value, and a position outside an
/// array gives null.
/// </summary>
public abstract class TORVOROFactorySprites : MonoBehaviour
{
	public Sprite[] sprites;

	protected abstract void onAwake();

	public Sprite getSprite(int id)
	{
		return checkAndReturn(sprites, id);
	}

	protected Sprite checkAndReturn(Sprite[] fromArray, int pos)
	{
		if (fromArray == null || pos < 0 || pos >= fromArray.Length)
			return null;

		return fromArray[pos];
	}

	protected static void d(string message)
	{
		TORVOROBaseAbstract.d(message);
	}
}
