/*
 * Copies a dictionary's keys or values into new arrays or lists. Random keys or values are picked
 * from such a copy, so each pick allocates and walks the whole dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public static class BlDictionaryExtension
{
	/// <summary>
	/// キーを配列に変換
	/// </summary>
	public static T[] KeysToArray<T,U>( this Dictionary<T,U> thisDictionary )
	{
		var new_value = new T[thisDictionary.Keys.Count];						// 箱となるvalueを用意
		// CopyTo fills the array in the dictionary's enumeration order, which is the same order
		// ValuesToArray uses when the dictionary has not changed.
		thisDictionary.Keys.CopyTo( new_value, 0 );
		return new_value;
	}
    /// <summary>
    /// キーをリストに変換
    /// </summary>
    public static List<T> KeysToList<T, U>(this Dictionary<T, U> thisDictionary) {
        // ToList here is the array extension, which copies the array in order.
        return thisDictionary.KeysToArray().ToList();
    }

	/// <summary>
	/// 値を配列に変換
	/// </summary>
	public static U[] ValuesToArray<T,U>( this Dictionary<T,U> thisDictionary )
	{
		var new_value = new U[thisDictionary.Values.Count];						// 箱となるvalueを用意
		thisDictionary.Values.CopyTo( new_value, 0 );			// 元のvalueをコピー
		return new_value;
	}
    /// <summary>
    /// 値をリストに変換
    /// </summary>
    public static List<U> ValuesToList<T, U>(this Dictionary<T, U> thisDictionary) {
        return thisDictionary.ValuesToArray().ToList();
    }

	/// <summary>
	/// ランダムなキーを返します
	/// </summary>
	public static T GetRandomKey<T,U>( this Dictionary<T,U> thisDictionary ){
		var keys = thisDictionary.KeysToArray();	// 元のキーを配列にして持つ
		// An empty dictionary gives an empty array, and the result then depends on RollDice with a
		// length of 0.
		return keys.GetRandomItem();
	}
	
	/// <summary>
	/// ランダムな値を返します
	/// </summary>
	public static U GetRandomValue<T,U>( this Dictionary<T,U> thisDictionary ){
		var values = thisDictionary.ValuesToArray();	// 元の値を配列にして持つ
		return values.GetRandomItem();
	}
}
