using System.Collections.Generic;

public static class Utilities
{
	// Facebook 응답(Dictionary)에서 key의 값을 T로 꺼낸다. 없거나 형이 다르면 false.
	public static bool TryGetValue<T>( Dictionary<string, object> dictionary, string key, out T value )
	{
		object result;

		if( dictionary.TryGetValue( key, out result ) && result is T )
		{
			value = ( T )result;
			return true;
		}

		value = default( T );
		return false;
	}
}
