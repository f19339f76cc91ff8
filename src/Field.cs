/*
 * Renders one grid cell of the dig world and keeps its visuals and collisions in step with the
 * mineral type stored in GameWorldHelper. refreshField reads the world type and skips the rebuild
 * when type and coordinates match the cached values; otherwise it hands the type to the inner
 * FieldInsideScript. enableOrDisableField then switches the GameObject, collision object and
 * backgrounds for that type. Digging, stone destruction and finished explosions write new types
 * back into the world, and a later refresh picks them up.
 */
using System;
using UnityEngine;

public class Field : FieldInterface
{
	public SpriteRenderer shadeSprite;

	public MineralType fieldType;

	public int fieldX;

	public int fieldY;

	public FieldParticleEmiterScript particleEmiter;

	public FieldInsideScript mInsideMineral;

	public GameObject collisions;

	public GameObject collisionsFallingChecker;

	public GameObject backgroundField;

	public GameObject backgroundTopField;

	public GameObject explosion;

	/// <summary>
	/// The cached type and coordinates start at MineralUnknown and 999, so the first refresh never
	/// matches them and always does a full update.
	/// </summary>
	private MineralType prevFieldType = MineralType.MineralUnknown;

	private int prevFieldX = 999;

	private int prevFieldY = 999;

	/// <summary>
	/// Forces the next refreshField to skip the cache check once. refreshFieldAndReupdate and
	/// clearObject set it.
	/// </summary>
	private bool oneMoreUpdate;

	/// <summary>
	/// When canFinish is true, a cell left in a digging or explosion state is turned empty in the
	/// world before the refresh reads it.
	/// </summary>
	public override void initAsField(int x, int y, bool canFinish)
	{
		fieldX = x;
		fieldY = y;
		if (canFinish)
		{
			finishPrevActiveState(GameWorldHelper.getWorld(x, y));
		}
		oneMoreUpdate = false;
		refreshField();
	}

	public void updateFieldActions()
	{
		mInsideMineral.checkActions(fieldType, fieldX, fieldY);
	}

	public void refreshFieldAndReupdate()
	{
		oneMoreUpdate = true;
		refreshField();
	}

	public override void refreshField()
	{
		shadeSprite.gameObject.SetActive(false);
		// This runs before the new type is applied, so it sees whether collisions were active
		// after the previous refresh.
		updateCollisionForFalling(fieldX, fieldY);
		fieldType = GameWorldHelper.getWorld(fieldX, fieldY);
		if (!oneMoreUpdate && fieldType == prevFieldType && prevFieldX == fieldX && prevFieldY == fieldY)
		{
			enableOrDisableField();
			return;
		}
		// When the mamut puzzle can no longer be unlocked, the treasure is replaced in the world
		// by plain ground, and this refresh stops without updating visuals.
		if (fieldType == MineralType.Mineral_Special_Treasure_6 && !GC.game().isAvailablePuzzleToUnlock(PuzzleAnimalType.PuzzleMamut))
		{
			TORVOROBaseAbstract.i("User unlocked all puzzle - no need to show this one");
			GameWorldHelper.updateWorld(MineralType.MineralGroundOnly, fieldX, fieldY);
			return;
		}
		// A field that turns blown in place hurts the digger in it for the blast only: the 100 ms
		// that GUtils.userActionBombImmortality gives a blast.
		if ((fieldType == MineralType.MineralExplosion || fieldType == MineralType.MineralExplosion2) && fieldType != prevFieldType && prevFieldX == fieldX && prevFieldY == fieldY)
		{
			explosion.SetActive(true);
			TORVOROSyncThread.onPostStart(100, delegate
			{
				explosion.SetActive(false);
			});
		}
		oneMoreUpdate = false;
		prevFieldType = fieldType;
		prevFieldX = fieldX;
		prevFieldY = fieldY;
		mInsideMineral.updateFieldMineral(fieldType, this);
		enableOrDisableField();
	}

	/// <summary>
	/// Example: fieldY -1 shows both backgrounds, -2 shows only backgroundField, and 0 or more
	/// hides both. Every branch of enableOrDisableField except disableField turns backgroundField
	/// back on.
	/// </summary>
	private void updateTopFields()
	{
		if (fieldY == -1)
		{
			if (!backgroundTopField.activeSelf)
			{
				backgroundTopField.SetActive(true);
			}
		}
		else if (backgroundTopField.activeSelf)
		{
			backgroundTopField.SetActive(false);
		}
		if (fieldY < 0)
		{
			if (!backgroundField.activeSelf)
			{
				backgroundField.SetActive(true);
			}
		}
		else if (backgroundField.activeSelf)
		{
			backgroundField.SetActive(false);
		}
	}

	private void enableOrDisableField()
	{
		updateTopFields();
		if (fieldType == MineralType.MineralEmpty || fieldType == MineralType.MineralBaseEmpty)
		{
			disableField();
		}
		else if (fieldType == MineralType.MineralDeath)
		{
			disableOnlyCollision();
		}
		else if (fieldType >= MineralType.MineralTeleport && fieldType <= MineralType.MineralMetalHolder)
		{
			disableOnlyCollision();
		}
		else if (fieldType == MineralType.MineralDigging)
		{
			diggingField();
		}
		else if (fieldType == MineralType.MineralExplosion || fieldType == MineralType.MineralExplosion2)
		{
			disableOnlyCollision();
		}
		else
		{
			enableField();
		}
	}

	private void finishPrevActiveState(MineralType typeToCheck)
	{
		// Only the explosion states (MineralGasExplosion to MineralExplosion) and MineralDigging pass
		// this guard; the branches below turn them empty.
		if ((typeToCheck < MineralType.MineralGasExplosion || typeToCheck > MineralType.MineralExplosion) && typeToCheck != MineralType.MineralDigging)
		{
			return;
		}
		if (typeToCheck == MineralType.MineralDigging)
		{
			GameWorldHelper.updateWorld(MineralType.MineralEmpty, fieldX, fieldY);
		}
		else if (typeToCheck == MineralType.MineralExplosion)
		{
			GameWorldHelper.updateWorld(MineralType.MineralEmpty, fieldX, fieldY);
		}
		else if (typeToCheck == MineralType.MineralGasExplosion || typeToCheck == MineralType.MineralLawaExplosion || typeToCheck == MineralType.MineralWaterExplosion)
		{
			GameWorldHelper.updateWorld(MineralType.MineralEmpty, fieldX, fieldY);
		}
	}

	private void disableField()
	{
		base.gameObject.SetActive(true);
		collisions.SetActive(false);
	}

	private void disableOnlyCollision()
	{
		backgroundField.SetActive(true);
		base.gameObject.SetActive(true);
		collisions.SetActive(false);
	}

	private void diggingField()
	{
		base.gameObject.SetActive(true);
		collisions.SetActive(false);
		backgroundField.SetActive(true);
	}

	private void enableField()
	{
		base.gameObject.SetActive(true);
		collisions.SetActive(true);
		backgroundField.SetActive(true);
	}

	/// <summary>
	/// The falling checker is on only while the cell is solid and the cell at fieldY + 1 is empty.
	/// When collisions are off, it keeps its last state.
	/// </summary>
	private void updateCollisionForFalling(int fieldX, int fieldY)
	{
		if (collisions.activeSelf)
		{
			if (GameWorldHelper.isEmptyInWorld(fieldX, fieldY + 1))
			{
				collisionsFallingChecker.SetActive(true);
			}
			else
			{
				collisionsFallingChecker.SetActive(false);
			}
		}
	}

	public SpriteRenderer getMainField()
	{
		return mInsideMineral.fieldSprite;
	}

	/// <summary>
	/// Directions other than down, left and right are ignored.
	/// </summary>
	public void digField(DigDirection direction, float speed)
	{
		if (direction == DigDirection.DigDown)
		{
			mInsideMineral.digDown(speed);
		}
		else if (direction == DigDirection.DigLeft)
		{
			mInsideMineral.digLeft(speed);
		}
		else if (direction == DigDirection.DigRight)
		{
			mInsideMineral.digRight(speed);
		}
	}

	public void stopDiggingField()
	{
		// The world is marked empty before the inner mineral stops, so any refresh triggered from
		// there already reads the empty cell.
		GameWorldHelper.updateWorld(MineralType.MineralEmpty, fieldX, fieldY);
		mInsideMineral.stopDigging();
	}

	public Vector2 getFieldPos()
	{
		return new Vector2(fieldX, fieldY);
	}

	public int getFieldX()
	{
		return fieldX;
	}

	public int getFieldY()
	{
		return fieldY;
	}

	/// <summary>
	/// Particle set 0 is used for gas, 1 for lava and 2 for water. Each stops with a delay once its
	/// run ends. Other types play nothing.
	/// </summary>
	public void checkEmiterForActions()
	{
		if (fieldType == MineralType.MineralGas_0 || fieldType == MineralType.MineralGas_1)
		{
			particleEmiter.playParticles(0, delegate
			{
				particleEmiter.delayStopParticles();
			});
		}
		else if (fieldType == MineralType.MineralLawa_0 || fieldType == MineralType.MineralLawa_1)
		{
			particleEmiter.playParticles(1, delegate
			{
				particleEmiter.delayStopParticles();
			});
		}
		else if (fieldType == MineralType.MineralWater_0)
		{
			particleEmiter.playParticles(2, delegate
			{
				particleEmiter.delayStopParticles();
			});
		}
	}

	public void destroyStone()
	{
		GameWorldHelper.updateWorld(MineralType.MineralGroundOnly, fieldX, fieldY);
	}

	/// <summary>
	/// Clears the cache so the next refresh rebuilds this recycled field even if its type and
	/// coordinates are unchanged.
	/// </summary>
	public override void clearObject()
	{
		prevFieldType = MineralType.MineralUnknown;
		oneMoreUpdate = true;
	}
}
