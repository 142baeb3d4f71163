/*
 * Extension methods that turn arrays of ObscuredBool or ObscuredInt into plain bool or int arrays
 * and lists, reading each element through an explicit cast in index order. Each method sizes its
 * result from the source length up front, so an empty array yields an empty result and a null
 * array throws when its Length is read.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public static class ObscuredArrayExtension
{
    public static bool[] ToBoolArray( this ObscuredBool[] thisArray )
    {
        int size = thisArray.Length;
        bool[] newArray = new bool[ size ];

        for ( int i=0; i<size; i++ )
        {
            newArray[ i ] = ( bool )thisArray[ i ];
        }

        return newArray;
    }

    public static int[] ToIntArray( this ObscuredInt[] thisArray )
    {
        int size = thisArray.Length;
        int[] newArray = new int[ size ];
        
        for ( int i = 0; i < size; i++ )
        {
            newArray[ i ] = ( int )thisArray[ i ];
        }

        return newArray;
    }

    public static List<bool> ToBoolList( this ObscuredBool[] thisArray )
    {
        int size = thisArray.Length;
        // Capacity is set to the element count so the list fills without regrowing; its Count
        // still starts at zero and grows with each Add.
        List<bool> newList = new List<bool>( size );

        for ( int i = 0; i < size; i++ )
        {
            newList.Add( ( bool )thisArray[ i ] );
        }

        return newList;
    }

    public static List<int> ToIntList( this ObscuredInt[] thisArray )
    {
        int size = thisArray.Length;
        List<int> newList = new List<int>( size );

        for ( int i = 0; i < size; i++ )
        {
            newList.Add( ( int )thisArray[ i ] );
        }

        return newList;
    }
}
