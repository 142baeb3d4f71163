/*
 * Reads a Stack through ToArray, which lists items from top to bottom.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class BlStackExtension
{
		public static List<T> ToList<T>( this Stack<T> thisStack ){
		return thisStack.ToArray().ToList();
	}

	public static T Bottom<T>( this Stack<T> thisStack ){
		// The last element of ToArray is the bottom of the stack; an empty stack returns
		// default(T).
		return thisStack.ToArray().LastItem();
	}
}
