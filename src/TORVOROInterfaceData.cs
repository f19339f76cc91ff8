/*
 * Keeps values as objects by key. Every add overwrites the key whatever type it held before. The
 * getters check the stored runtime type and return the default, or null for arrays, when the key
 * is missing or holds another type.
 */
using System.Collections.Generic;

namespace TORVOROInterfaces
{
	/// <summary>
	/// Values kept by key, as the data tables and the "data" JSON hand them over.
	/// </summary>
	public class TORVOROInterfaceData
	{
		private Dictionary<string, object> values = new Dictionary<string, object>();

		public void addInt(string key, int value)
		{
			values[key] = value;
		}

		public void addFloat(string key, float value)
		{
			values[key] = value;
		}

		public void addString(string key, string value)
		{
			values[key] = value;
		}

		public void addIArray(string key, int[] value)
		{
			values[key] = value;
		}

		public void addFArray(string key, float[] value)
		{
			values[key] = value;
		}

		public int getInt(string key, int defaultValue)
		{
			object value;
			// Only a stored int is returned. A float under the key gives the default, with no
			// conversion.
			if(values.TryGetValue(key, out value) && value is int)
				return (int)value;

			return defaultValue;
		}

		public float getFloat(string key, float defaultValue)
		{
			object value;
			if(!values.TryGetValue(key, out value))
				return defaultValue;

			if(value is float)
				return (float)value;

			// An int stored under the key is widened to float.
			if(value is int)
				return (int)value;

			return defaultValue;
		}

		public int[] getIArray(string key)
		{
			object value;
			values.TryGetValue(key, out value);
			// Gives null for a missing key or a non-int array. Otherwise it returns the stored
			// array itself, so callers share it.
			return value as int[];
		}

		public float[] getFArray(string key)
		{
			object value;
			values.TryGetValue(key, out value);
			return value as float[];
		}

		public int getIArrayValue(string key, int index, int defaultValue = 0)
		{
			int[] array = getIArray(key);
			// A missing array or an index outside it returns defaultValue.
			if(array == null || index < 0 || index >= array.Length)
				return defaultValue;

			return array[index];
		}

		public float getFArrayValue(string key, int index, float defaultValue)
		{
			float[] array = getFArray(key);
			if(array == null || index < 0 || index >= array.Length)
				return defaultValue;

			return array[index];
		}
	}
}
