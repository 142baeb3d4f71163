/*
 * Parses the patch table CSV, whose name carries PatchInfo.EmbededPatchTableNumber, into records
 * pairing an asset bundle version with a list of changed bundle names. Rows whose version column
 * fails integer conversion are logged and skipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

///
/// <summary>
/// 패치정보를 가져오는 Table class.
/// </summary>
public class PatchTableDataTable : DataTableBase< PatchTableDataTable>
{	
	private List< PatchTableDataTableRecord > recordList = new List< PatchTableDataTableRecord >();

	protected override bool IsAlwaysDownloadedData()
	{
		return true;
	}

	protected override void DataParserEventHandler( BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data )
	{
		if ( 0 < data.row )
		{
			try
			{
				// Convert.ToInt32 throws on a non-numeric cell, and the catch below then drops the
				// whole row.
				int assetBundleVersion = Convert.ToInt32(data.Read().ToString());
				string changedBundlesStr = data.Read().ToString();
				
				// For example, the cell "a","b" splits into ["a","b"] once the quotes are removed.
				// An empty cell yields one empty name.
				var changedBundles = new List<string>(changedBundlesStr.Split(','));
				for(int i = 0; i < changedBundles.Count; i++)
				{
					changedBundles[i] = changedBundles[i].Replace("\"", string.Empty);
				}
				
				var record = new PatchTableDataTableRecord(assetBundleVersion, changedBundles);
				Add( record );
			}
			catch(Exception )
			{
				Debug.LogError("VCT table had invalid version entry that could not convert to integer");
			}
		}
	}

	protected override string DataFileName()
	{		
		string dataFileName = "ScriptData/TapZombie_VCT/PatchTable" + PatchInfo.EmbededPatchTableNumber + ".csv";
		return dataFileName;
	}

	protected override int SheetCount()
	{
		return 1;
	}

	private void Add( PatchTableDataTableRecord record )
	{
		recordList.Add( record );		
	}

	public List<PatchTableDataTableRecord> GetRecordList()
	{
		// The caller receives the live list, not a copy, so changes made by the caller affect this
		// table.
		return recordList;
	}

	public string AssetBundleName
	{
		// Returns the CSV path built by DataFileName.
		get { return DataFileName(); }
	}
}
