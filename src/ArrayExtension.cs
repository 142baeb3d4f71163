/*
 * Array helpers that build new arrays rather than changing the original, except SetData, which
 * writes in place. Most of them copy the array into a List through the ToList defined here, apply
 * one list operation, and turn the result back into an array, so each call allocates. FirstItem
 * and LastItem return default(T) on an empty array instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;

public static class BlArrayExtension
{
    /// <summary>
    /// 逆順のクローンを生成します。
    /// </summary>
    public static T[] CloneReversed<T>(this T[] thisArray) {
        // An empty input returns a new zero-length array rather than the same instance.
        if (thisArray.Length == 0) {
            return new T[0];
        }
        var array = new List<T>();

        // Walks from the last index down to 0, so [a,b,c] becomes [a,b,c] read backwards: [c,b,a].
        for (var i = thisArray.Length - 1; i >= 0; --i) {
            array.Add(thisArray[i]);
        }

        return array.ToArray();
    }

	/// <summary>
	/// 配列からランダムに一つ取り出します。
	/// </summary>
	public static T GetRandomItem<T>( this T[] thisArray )
	{
        // The array length is passed to BlRandomHelper.RollDice, and its result is used directly
        // as the index.
        return thisArray[BlRandomHelper.RollDice(thisArray.Length)];
	}

	/// <summary>
	/// 配列をリストにコンバートします。
	/// </summary>
	public static List<T> ToList<T>( this T[] thisArray )
	{
		var list = new List<T>();
		var count = thisArray.Length;
		
		// Copies element by element in index order, so the list keeps the array's order and is
		// independent of it.
		for( var i = 0; i < count; ++i ){
			list.Add( thisArray[i] );
		}
		
		return list;
	}

    /// <summary>
    /// 先頭のデータを返します
    /// </summary>
    public static T FirstItem<T>( this T[] thisArray ) {
        if (thisArray.Length > 0) {
            return thisArray[0];
        } else {
            return default(T);
        }
    }

    /// <summary>
    /// 末尾のデータを返します
    /// </summary>
    public static T LastItem<T>( this T[] thisArray ) {
        if (thisArray.Length > 0) {
            return thisArray[thisArray.Length - 1];
        } else {
            return default(T);
        }
    }

    /// <summary>
    /// 指定のインデックスにデータをセットします。
    /// </summary>
    public static void SetData<T>( this T[] thisArray, int index, T data ) {
        thisArray[index] = data;
    }

    /// <summary>
    /// 指定のインデックスデータをセットします。
    /// </summary>
    public static void SetData<T>( this T[] thisArray, int beginIndex, params T[] dataArray ) {
        var size = dataArray.Length;
        // Overwrites consecutive slots starting at beginIndex; if beginIndex plus the data count
        // passes the end, the indexer throws after the earlier slots have already been written.
        for( int i = 0; i < size; ++ i ){
            thisArray[beginIndex] = dataArray[i];
            ++ beginIndex;
        }
    }

    /// <summary>
    /// 指定された新規に配列を生成して返します。
    /// </summary>
    public static T[] Subset<T>( this T[] thisArray, int beginIndex, int endIndex ) {
        // Both bounds are inclusive, as in the List Subset: for [a,b,c,d], Subset(1,2) gives
        // [b,c].
        return thisArray.ToList().Subset(beginIndex, endIndex).ToArray();
    }

    /// <summary>
    /// 指定された新規に配列を生成して返します。
    /// </summary>
    /// <param name="beginData">要素の取得開始</param>
    /// <param name="endData">要素の取得終了</param>
    /// <returns>指定された配列</returns>
    public static T[] Subset<T>( this T[] thisArray, T beginData, T endData ) {
        // Bounds are found by the list's IndexOf, so the first occurrence of each value is used
        // and both ends are included.
        return thisArray.ToList().Subset(beginData, endData).ToArray();
    }

    /// <summary>
    /// 指定されたインデックスに値を挿入します
    /// </summary>
    public static T[] AddedArray<T>(this T[] thisArray, int index, T value) {
        var list = thisArray.ToList();
        list.Insert(index, value);

        return list.ToArray();
    }

    /// <summary>
    /// 指定されたインデックスに値を挿入します
    /// </summary>
    public static T[] AddedArray<T>(this T[] thisArray, int index, T[] valueArray) {
        var list = thisArray.ToList();

        // Incrementing index after each insert keeps valueArray in its own order: [a,d] with index
        // 1 and [b,c] gives [a,b,c,d].
        for (int i = 0, count = valueArray.Length; i < count; ++ i) {
            list.Insert(index, valueArray[i]);
            ++index;
        }
        return list.ToArray();
    }

    /// <summary>
    /// 指定されたインデックスの値を削除します
    /// </summary>
    public static T[] RemovedArray<T>(this T[] thisArray, int index) {
        var list = thisArray.ToList();
        list.RemoveAt(index);
        return list.ToArray();
    }

    /// <summary>
    /// 指定されたインデックスの値を削除します
    /// </summary>
    public static T[] RemovedArray<T>(this T[] thisArray, int index, int count ) {
        var list = thisArray.ToList();
        // Removes count elements starting at index; the range must lie within the array or
        // RemoveRange throws.
        list.RemoveRange(index, count);
        return list.ToArray();
    }
}
