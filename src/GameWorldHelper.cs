/*
 * Reads and writes the saved world grid, a flat byte array of MineralType values indexed by -y *
 * xSize + x, so rows use negative y. Reads at y >= 0 give MineralEmpty and out-of-range reads give
 * MineralImmortal; out-of-range writes return false. Writes pass through updateField, which
 * rejects protected cells, steps hard blocks through damage stages, and refreshes the on-screen
 * Field. mapPreparationUpdate writes directly into a given SaveWorld.
 */
using System;
using UnityEngine;

public class GameWorldHelper
{
	public GameWorldHelper (){}


	public static MineralType getMapWorldField(int x, int y)
	{
		return GameWorldHelper.getWorldPriv(x, y);	
	}

	public static MineralType getWorld(int x, int y)
	{
		return GameWorldHelper.getWorldPriv(x, y);	
	}

	/// <summary>
	/// updateWorld and updateWorldIfNotImmortal behave the same. For both, the protected-cell check
	/// happens inside updateField.
	/// </summary>
	public static bool updateWorld(MineralType newValue, int x, int y)
	{
		return GameWorldHelper.updateWorldPriv(newValue, x, y, false);
	}



	/// <summary>
	/// With force set, a changed value is written under the lock and the call returns at once.
	/// Hard-block staging and the Field refresh are both skipped.
	/// </summary>
	public static bool forceUpdateWorld(MineralType newValue, int x, int y)
	{
		return GameWorldHelper.updateWorldPriv(newValue, x, y, true);
	}
	public static void updateActualStatus(int x, int y)
	{
		Field field = InGameController.getGameWorld().getField(x,y);
		if (field != null) 
		{
			field.refreshFieldAndReupdate();
		}
	}


	public static bool updateWorldIfNotImmortal(MineralType newValue, int x, int y)
	{
		return GameWorldHelper.updateWorldPriv(newValue, x, y, false);
	}

	/// <summary>
	/// Empty, digging, explosion, death, gas, lava and water explosions, holders and teleports
	/// count as empty. Base cells and every other type do not.
	/// </summary>
	public static bool isEmptyInWorld(int x, int y)
	{
		
		MineralType fieldType = GameWorldHelper.getWorldPriv (x, y);
		if (fieldType == MineralType.MineralEmpty)
		{
			return true;
		}
		
		if (fieldType == MineralType.MineralBaseEmpty || fieldType == MineralType.MineralImmortal_Base) 
		{
			return false;	
		}
		
		if (fieldType == MineralType.MineralDigging || fieldType == MineralType.MineralExplosion || fieldType == MineralType.MineralDeath 
		    || fieldType == MineralType.MineralExplosion2) {
			return true;
		}
		
		
		if (fieldType == MineralType.MineralGasExplosion || fieldType == MineralType.MineralLawaExplosion || fieldType == MineralType.MineralWaterExplosion)
		{
			return true;
		}
		
		if (fieldType == MineralType.MineralMetalHolder || fieldType == MineralType.MineralWoodHolder ||
		    fieldType == MineralType.MineralTeleport) 
		{
			return true;	
		}

		return false;
	}
	
		
		/// <summary>
		/// Every branch except MineralEmpty returns false, so only truly empty cells qualify.
		/// </summary>
		public static bool isEmptyForStones(int x, int y)
		{
			
			MineralType fieldType = GameWorldHelper.getWorldPriv (x, y);
			if (fieldType == MineralType.MineralEmpty)
			{
				return true;
			}
			
			if (fieldType == MineralType.MineralGasExplosion || fieldType == MineralType.MineralLawaExplosion 
			    || fieldType == MineralType.MineralWaterExplosion || fieldType == MineralType.MineralExplosion
			    || fieldType == MineralType.MineralExplosion2) 
			{
					return false;
			}

			if (fieldType == MineralType.MineralDigging || fieldType == MineralType.MineralDeath 
			    || fieldType == MineralType.MineralBaseEmpty || fieldType == MineralType.MineralImmortal_Base)
			{
				return false;
			}

			
			return false;
		}

		/// <summary>
		/// With xSize 20, (3,-2) maps to 2 * 20 + 3 = 43. Rejecting x &gt;= xSize stops an index
		/// from spilling into the next row.
		/// </summary>
		private static MineralType getWorldPriv(int x, int y)
		{
			if (y >= 0) 
			{
				return MineralType.MineralEmpty;
			}
		
			byte[] worldArray = PlayerController.world().worldArray;
			int worldXSize = PlayerController.world().xSize;
			if (x >= worldArray.Length || x < 0)
			{
				return MineralType.MineralImmortal;
			}

			if (x >= worldXSize) 
			{
				return MineralType.MineralImmortal; 
			}

			int pos = -y * worldXSize + x;
			if (pos >= worldArray.Length || pos < 0) 
			{
				return MineralType.MineralImmortal; 
			}
			return (MineralType)worldArray[pos];
		}

		private static bool updateWorldPriv(MineralType newValue, int x, int y, bool force = true)
		{
			if (y >= 0) 
			{
				return false;
			}
			
			byte[] worldArray = PlayerController.world().worldArray;
			int worldXSize = PlayerController.world().xSize;
			if (x >= worldArray.Length || x < 0)
			{
				return false;
			}

			if (x >= worldXSize)
			{
				return false;
			}

			int pos = -y * worldXSize + x;
			if (pos >= worldArray.Length || pos < 0) 
			{
				return false;
			}


			return GameWorldHelper.updateField(worldArray, newValue, pos, force, x, y);
		}

	/// <summary>
	/// The byte is written only when it differs. The matching Field is refreshed either way when
	/// the game world and that field exist.
	/// </summary>
	private static void reinitFieldFor(byte[] mapArray, MineralType newValue, int i, int fX, int fY)
	{
		byte currValue = mapArray [i];
		if (currValue != (byte)newValue) 
		{
			lock (GC.get().lockThis)
			{
				mapArray [i] = (byte)newValue;
			}
		} 
		
		if (InGameController.getGameWorld () == null) 
		{
			return;
		}
		
		Field field = InGameController.getGameWorld ().getField (fX, fY);
		
		
		if (field != null) 
		{
			field.refreshField ();
			return;
		}
	}

	/// <summary>
	/// Protected types reject first. A forced, changed value then returns early. A hard block
	/// ignores newValue and advances one stage per call: HardToDestroy_1 becomes AlmostDestroyed_1,
	/// then AlmostDestroyed_2, and only the third call stores newValue.
	/// </summary>
	private static bool updateField(byte[] mapArray, MineralType newValue, int i, bool forceUpdate, int fX, int fY) 
   	{
			byte currValue = mapArray [i];


			if (currValue == (byte)MineralType.MineralImmortal || currValue == (byte)MineralType.MineralImmortal_Base
			    || currValue == (byte)MineralType.MineralWaterExplosion || currValue == (byte)MineralType.MineralImmortal2)
			{
					return false;		
			}
			
			if (currValue != (byte)newValue) 
			{
					if (forceUpdate) 
					{
						lock (GC.get().lockThis)
						{
							mapArray [i] = (byte)newValue;
						}
						TORVOROBaseAbstract.e ("Returning... Why?? !!");
						return true;
					}
			}

			if (currValue == (byte)MineralType.MineralHardToDestroy_1)
			{
				FactorySound.factory().playIceBreake();
				GameWorldHelper.reinitFieldFor(mapArray, MineralType.MineralHardToDestroy_AlmostDestroyed_1, i, fX, fY);
				return true;
			}
			
			if (currValue == (byte)MineralType.MineralHardToDestroy_AlmostDestroyed_1) 
			{
				FactorySound.factory().playIceBreake();
				GameWorldHelper.reinitFieldFor(mapArray, MineralType.MineralHardToDestroy_AlmostDestroyed_2 , i, fX, fY);
				return true;
			}
		
		GameWorldHelper.reinitFieldFor (mapArray, newValue, i, fX, fY);
		return true;
	}

	/// <summary>
	/// Takes y as a positive row number and negates it, so (3,2) with xSize 20 writes index 43.
	/// Unlike the other writers, row 0 is reachable here. There is no protection check, lock or
	/// Field refresh.
	/// </summary>
	public static void mapPreparationUpdate(SaveWorld world, MineralType newValue, int x, int y)
	{	
		y *= -1;
		if (y > 0) 
		{
			return;
		}
		
		byte[] worldArray = world.worldArray;
		int worldXSize = world.xSize;
		if (x >= worldArray.Length || x < 0)
		{
			return;
		}

		if (x >= worldXSize)
		{
			return;
		}
		
		int pos = -y * worldXSize + x;
		if (pos >= worldArray.Length || pos < 0) 
		{
			return;
		}
		
		worldArray[pos] = (byte)newValue;
	}
}
