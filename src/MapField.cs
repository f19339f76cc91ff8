using UnityEngine;

/// <summary>
/// One cell of the map scene. What it shows depends on the digger's map level: obstacles,
/// minerals, treasures, bases, teleports and special items each need a higher level; anything
/// not yet visible shows as ground.
/// </summary>
public class MapField : FieldInterface
{
	public SpriteRenderer fieldSprite;

	public Sprite teleportSprite;

	public Sprite obstacleSprite;

	public int fieldX;

	public int fieldY;

	public override void initAsField(int x, int y, bool canFinish)
	{
		fieldX = x;
		fieldY = y;
		refreshField();
	}

	public override void refreshField()
	{
		MineralType minType = GameWorldHelper.getMapWorldField(fieldX, fieldY);
		int id = (int)minType;
		int lvl = MapWorld.getUserMapLevel();
		FactoryWorldEarthSprite sprites = FactoryWorldEarthSprite.factory();
		Sprite sprite = sprites.getGround(2);
		if (minType == MineralType.MineralEmpty || minType == MineralType.MineralBaseEmpty)
		{
			sprite = null;
		}
		else if (id <= (int)MineralType.Mineral_30)
		{
			if (lvl >= MapWorld.MAP_MINERALS_LVL)
			{
				sprite = sprites.getMineral(id);
			}
		}
		else if (id <= (int)MineralType.Mineral_Treasure_14)
		{
			if (lvl >= MapWorld.MAP_TREASURE_LVL)
			{
				sprite = sprites.getTreasure(id - (int)MineralType.Mineral_Treasure_0);
			}
		}
		else if (id <= (int)MineralType.Mineral_Special_Treasure_6)
		{
			if (lvl >= MapWorld.MAP_SPECIAL_ITEMS_LVL)
			{
				sprite = sprites.getSpecialTreasure(id - (int)MineralType.Mineral_Special_Treasure_1);
			}
		}
		else if (minType == MineralType.MineralImmortal_Base)
		{
			if (lvl >= MapWorld.MAP_BASE_LVL)
			{
				sprite = sprites.getGround(0);
			}
		}
		else if (minType == MineralType.MineralTeleport)
		{
			if (lvl >= MapWorld.MAP_TELEPORTS_LVL)
			{
				sprite = teleportSprite;
			}
		}
		else if (minType >= MineralType.MineralWoodHolder && minType <= MineralType.MineralHardToDestroy_AlmostDestroyed_2)
		{
			if (lvl >= MapWorld.MAP_OBSTACLES_LVL)
			{
				sprite = obstacleSprite;
			}
		}
		fieldSprite.sprite = sprite;
	}
}
