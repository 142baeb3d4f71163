/*
 * List helpers for copying, shuffling, bulk and conditional adding, random or middle insertion,
 * inclusive sub-ranges, and reading or removing the ends. Copying methods return new lists and
 * leave the source unchanged, while Add, Set, insertion and removal change the list they are
 * called on. FirstItem and LastItem return default(T) on an empty list, and RemoveFirstItem and
 * RemoveLastItem do nothing on an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public static class BlListExtension
{
	/// <summary>
	/// クローンを生成します
	/// </summary>
    public static List<T> Clone<T>( this List<T> thisList ){
		var list = new List<T>();
		var count = thisList.Count;
		
		for( var i = 0; i < count; ++i ){
			list.Add( thisList[i] );
		}
		
		return list;
	}

	/// <summary>
	/// クローンを生成しランダムに並び変えます。
	/// </summary>
    public static List<T> CloneRandomlyArranged<T>( this List<T> thisList ){
        // The working copy is emptied as items are taken, so the caller's list is left untouched.
        var list = thisList.Clone();
		var ret = new List<T>();
		while( list.Count > 0 ){
			// Random.Range with int arguments excludes the upper bound, so index is always valid.
			// Each element is moved exactly once, so the result is a permutation of the input.
			var index = Random.Range(0, list.Count);
			ret.Add( list[index] );
			list.RemoveAt(index);
		}
		return ret;
	}

    /// <summary>
    /// クローンを生成し逆順に並べます。
    /// </summary>
    /// <param name="thisList"></param>
    /// <returns></returns>
    public static List<T> CloneReversed<T>( this List<T> thisList ) {
        var list = thisList.Clone();
        list.Reverse();
        return list;
    }

	/// <summary>
	/// リストを追加します。
	/// </summary>
	public static void Add<T> ( this List<T> thisList, List<T> dataSourceList ){
		var size = dataSourceList.Count;
		for( var i = 0; i < size; ++ i ){
			thisList.Add ( dataSourceList[i] );
		}
	}

	/// <summary>
	/// 配列からリストに値を追加します。
	/// </summary>
	public static void Add<T> ( this List<T> thisList, T[] dataSourceArray )
	{
		var size = dataSourceArray.Length;
		for( var i = 0; i < size; ++ i ){
			thisList.Add ( dataSourceArray[i] );
		}
	}
	/// <summary>
	/// 配列からリストに値を追加します。
	/// </summary>
	public static void AddIfDoesNotContain<T> ( this List<T> thisList, T[] dataSourceArray )
	{
		var size = dataSourceArray.Length;
		for( var i = 0; i < size; ++ i ){
			// Each value is checked against the list as it grows, so duplicates within the source
			// are added only once: adding [x,x,y] to [y] gives [y,x].
			thisList.AddIfDoesNotContain( dataSourceArray[i] );
		}
	}
	/// <summary>
	/// リストからリストに値を追加します。
	/// </summary>
	public static void AddIfDoesNotContain<T> ( this List<T> thisList, List<T> dataSourceList )
	{
		var size = dataSourceList.Count;
		for( var i = 0; i < size; ++ i ){
			thisList.AddIfDoesNotContain( dataSourceList[i] );
		}
	}
	/// <summary>
	/// すでに値が入っていない場合に、値を追加します。
	/// 値が存在せずに追加できた場合true
	/// </summary>
	public static bool AddIfDoesNotContain<T>( this List<T> thisList, T data ){
		// Contains uses Equals, so for reference types without an override, only the same instance
		// counts as present.
		if( !thisList.Contains(data) ){
			thisList.Add( data );
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// ランダムな場所に値を追加します。
	/// </summary>
	public static void AddAtRandomPosition<T>( this List<T> thisList, T data ){
		// The count is passed to RollDice as the insert position, so whether the end of the list
		// can be chosen depends on its range.
		thisList.Insert( BlRandomHelper.RollDice(thisList.Count), data );
	}

    /// <summary>
    /// 指定個数の値を、ランダムな場所に追加します。
    /// </summary>
    public static void AddAtRandomPosition<T>( this List<T> thisList, T data, int count ){
        // The pre-decrement runs the body exactly count times; a count of zero or less adds
        // nothing.
        while( --count >= 0 ){
            thisList.AddAtRandomPosition(data);
        }
    }
	
	/// <summary>
	/// リストの中央に値を挿入します。
	/// </summary>
	public static void AddAtMiddlePosition<T>( this List<T> thisList, T data ){
		// Integer division rounds down: a list of 5 inserts at index 2, and a list of 4 also
		// inserts at index 2.
		thisList.Insert( thisList.Count/2, data );
	}
    /// <summary>
    /// 指定した個数データを追加します
    /// </summary>
    public static void Add<T>( this List<T> thisList, T data, int count ){
        // Appends the same value count times; a count of zero or less adds nothing.
        while( --count >= 0 ){
            thisList.Add(data);
        }
    }
	
	/// <summary>
	/// データを入れ替えます。
	/// </summary>
	public static void Set<T>( this List<T> thisList, List<T> dataSourceList ){
		thisList.Clear();
		thisList.Add(dataSourceList);
	}
	
	/// <summary>
	/// 指定されたインデックスが有効かどうか
	/// </summary>
	public static bool Valid<T>( this List<T> thisList, int dataIndex )
	{
		// Valid indices are 0 through Count-1; an empty list makes every index invalid.
		if( dataIndex < 0 || dataIndex >= thisList.Count )
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// ランダムな値を取得します。
	/// </summary>
    public static T GetRandomItem<T>( this List<T> thisList ){
		return thisList[BlRandomHelper.RollDice(thisList.Count) ];
	}

    /// <summary>
    /// 先頭のデータを返します
    /// </summary>
    public static T FirstItem<T>( this List<T> thisList ) {
        if (thisList.Count > 0) {
            return thisList[0];
        } else {
            return default(T);
        }
    }

    /// <summary>
    /// 末尾のデータを返します
    /// </summary>
    public static T LastItem<T>( this List<T> thisList ) {
        if (thisList.Count > 0) {
            return thisList[thisList.Count - 1];
        } else {
            return default(T);
        }
    }

	/// <summary>
	/// 指定の値間のリストを生成して返します。
	/// </summary>
	/// <param name="beginData">要素の取得開始</param>
	/// <param name="endData">要素の取得終了</param>
    public static List<T> Subset<T>( this List<T> thisList, T beginData, T endData) {
		var list = new List<T>();
		// IndexOf returns the first match or -1. If endData is absent, the loop does not run and
		// the result is empty. Both ends are included: for [a,b,c,d], Subset(b,c) gives [b,c].
		var beginIndex = thisList.IndexOf(beginData);
		var endIndex = thisList.IndexOf(endData);
		for( var i = beginIndex; i <= endIndex; ++ i ){
            var data = thisList[i];
			list.Add(data);
		}
		return list;
	}
    /// <summary>
    /// 指定のインデックス間のリストを生成して返します。
    /// </summary>
    public static List<T> Subset<T>( this List<T> thisList, int beginIndex, int endIndex) {
        var list = new List<T>();
        // endIndex is inclusive, so Subset(1,2) on [a,b,c,d] returns [b,c]. An endIndex below
        // beginIndex gives an empty list.
        for (var i = beginIndex; i <= endIndex; ++i) {
            var data = thisList[i];
            list.Add(data);
        }
        return list;
    }

    /// <summary>
    /// 先頭のリストを削除します。
    /// </summary>
    public static void RemoveFirstItem<T>( this List<T> thisList ) {
        if (thisList.Count > 0) {
            thisList.RemoveAt(0);
        }
    }

    /// <summary>
    /// 末尾のリストを削除します。
    /// </summary>
    public static void RemoveLastItem<T>( this List<T> thisList ) {
        if (thisList.Count > 0) {
            thisList.RemoveAt(thisList.Count - 1);
        }
    }
}
