/*
 * Reads the stage CSV into a dictionary keyed by tier identifier. Alongside it, a second
 * dictionary keeps the distinct prefab file names. Count and PrefabCount report the sizes of the
 * two dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;

///
/// <summary>
/// 스테이지 정보를 가져오는 Table class.
/// </summary>
public class StageDataTable : DataTableBase< StageDataTable >
{
	private Dictionary< int, StageDataTableRecord > recordDictionary = new Dictionary< int, StageDataTableRecord >();
	private Dictionary< string, string > prefabNameDictionary		 = new Dictionary< string, string >();
	void Awake()
	{
	}

	protected override void DataParserEventHandler( BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data )
	{
		if ( 0 < data.row )
		{
			StageDataTableRecord record = new StageDataTableRecord(
				data.Read().ToInt32(),
				data.Read().ToString()
			);
			Add( record );
		}
	}

	protected override string DataFileName()
	{
		string dataFileName = "ScriptData/TapZombie_Stage/Stage.csv";
		return dataFileName;
	}

	protected override int SheetCount()
	{
		return 1;
	}

	private void Add( StageDataTableRecord record )
	{
		// Dictionary.Add throws ArgumentException if a tier identifier appears twice.
		recordDictionary.Add( record.tierIdentifier, record );

		// This dictionary is used as a set. For example, tiers 1, 2 and 3 with files A, A and B
		// give Count 3 and PrefabCount 2.
		if( !prefabNameDictionary.ContainsKey( record.fileName ) )
			prefabNameDictionary.Add( record.fileName ,record.fileName );
	}

	public StageDataTableRecord Get( int tierIdentifier )
	{
		// Throws KeyNotFoundException for an unknown tier identifier.
		return recordDictionary[tierIdentifier];
	}

	public int Count()
	{
		return recordDictionary.Count;
	}

	public int PrefabCount()
	{
		return prefabNameDictionary.Count;
	}
}
