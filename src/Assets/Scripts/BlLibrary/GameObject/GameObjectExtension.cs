using System.Collections.Generic;
using UnityEngine;

public static class BlGameObjectExtension 
{
	//------------------------------------------------------------
	// T
	// 해당 오브젝트의 파츠리스트를 모두 가지고 온다.
	//------------------------------------------------------------
	public static List<T> GetAllComponentsInHierarchy<T>( this GameObject thisGameObject )
	{
		// 게임오브젝트가 가지고 있따면
		List<T> list = new List<T>();

		// 합집합 만들기
		list.AddIfDoesNotContain(thisGameObject.GetComponents<T>());
		
		// 자식의 게임오브젝트를 가지고 잇다면
		list.AddIfDoesNotContain(thisGameObject.GetComponentsInChildren<T>());
		
		return list;
	}
}
