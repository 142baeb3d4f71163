/*
 * Sorts MonoBehaviour lists by their transform's distance to a point, either in 3D or along Y
 * only. The Create methods sort a copy, while the Sort methods reorder the given list in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlListHelper
{

	/// <summary>
	/// 対象から近い順にリストをソートします
	/// </summary>
    public static void SortByDistance<T>(List<T> gameObjectList, Vector3 targetPosition) where T : MonoBehaviour{
		gameObjectList.Sort ((unit1, unit2) => {
			var position1 = unit1.transform.position;
			var position2 = unit2.transform.position;
			// Squared distances keep the same order as real distances and avoid a square root per
			// comparison.
			var d1 = (targetPosition - position1).sqrMagnitude;
			var d2 = (targetPosition - position2).sqrMagnitude;
			// List.Sort is not stable, so objects at equal distance may come out in any relative
			// order.
			return d1.CompareTo(d2);
		});
    }

	/// <summary>
	/// Y座標が近い順に並び変えます
	/// </summary>
    public static void SortByDistanceOfPositionY<T>(List<T> gameObjectList, Vector3 targetPosition) where T : MonoBehaviour
    {
		gameObjectList.Sort ((unit1, unit2) => {
			// Only the vertical gap counts: for a target at y=2, objects at y=5 and y=-1 compare
			// equal.
			var d1 = Mathf.Abs(targetPosition.y - unit1.transform.position.y);
			var d2 = Mathf.Abs(targetPosition.y - unit2.transform.position.y);
			return d1.CompareTo(d2);
		});
    }
    /// <summary>
    /// 自身から近い順にくっつけられた新しいリストを返します。
    /// </summary>
    public static List<T> CreateListSortedByDistance<T>(List<T> gameObjectList, Vector3 targetPosition) where T : MonoBehaviour{
		var ret = new List<T>();
		
		// The list is copied first so the sort leaves the caller's list in its original order.
		for (var i = 0; i < gameObjectList.Count; ++i ){
			ret.Add( gameObjectList[i] );
		}
		
		SortByDistance( ret, targetPosition );
		
		return ret;
	}

	/// <summary>
	/// 近い順にくっつけられた新しいリストを返します。
	/// </summary>
    public static List<T> CreateListSortedByDistanceOfPositionY<T>(List<T> gameObjectList, Vector3 targetPosition) where T : MonoBehaviour
    {
        var ret = new List<T>();
		for (var i = 0; i < gameObjectList.Count; ++i ){
			ret.Add( gameObjectList[i] );
		}
		SortByDistanceOfPositionY( ret, targetPosition );
		
		return ret;
    }
}
