/*
 * Pairs a version number, stored as PatchNumber, with a list of changed bundle names.
 */
using System.Collections.Generic;
using UnityEngine;

///
/// <summary>
/// 하나의 row값에 대한 record class.
/// </summary>
public class PatchTableDataTableRecord
{	
	public PatchTableDataTableRecord( int assetBundleVersion, List<string> changedBundles )
	{
		PatchNumber = assetBundleVersion;
		// Keeps the caller's list by reference, so later edits to that list show through this
		// property.
		ChangedAssetBundles = changedBundles;
	} 

	public void Log()
	{

	}
	
	public int PatchNumber { get; private set; }
	public List<string> ChangedAssetBundles { get; private set; }
}
