/*
 * Static helpers that read Parse object fields with a fallback default and copy fields between
 * Parse objects, shared by the save data classes when mapping their state to and from Parse.
 */
using System.Collections;
using System.Collections.Generic;

using Parse;

public static class GameSaveDataHelper
{
	public static T GetParseData<T>(ParseObject parseObject, string key, T defaultData)
	{
		T parseData = defaultData;

		if (parseObject.ContainsKey(key))
		{
			parseData = parseObject.Get<T>(key); if (parseData == null) { parseData = defaultData; } // For safe
		}
		
		return parseData;
	}

	public static void SetParseDataArray<T>(ParseObject parseObject, string key, T[] arrayValue)
	{
		parseObject[key] = arrayValue;
	}

	public static void SetParseData<T>(ParseObject parseObject, string key, T value)
	{
		parseObject[key] = value;
	}

	/// <summary>
	/// A key missing from the source still overwrites the destination with default(T).
	/// </summary>
	public static void SetParseData<T>(ParseObject source, ParseObject destination, string key)
	{
		T value = default(T);

		if (source.ContainsKey(key))
		{
			value = source.Get<T>(key);
		}

		destination[key] = value;
	}

	public static T GetData<T>(int index, IList<T> list, T defaultData)
	{
		T data = defaultData;
		
		if (list != null && index < list.Count)
		{
			data = list[index];
		}
		
		return data;
	}
}
