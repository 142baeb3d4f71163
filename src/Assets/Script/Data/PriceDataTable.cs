/*
 * Loads item and crystal price tables from two sheets, one Apple and one Google. During parsing,
 * currentParsingSheetIndex chooses which per-market list a row goes into. Lookups cast Market to
 * an index into those lists, so Market values must line up with the file order 0 and 1. Awake has
 * to create both lists before parsing starts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ItemPriceTable : DataTableBase< ItemPriceTable > 
{	
	private List< List< ItemDataTableRecord > > marketRecordList = new List< List < ItemDataTableRecord > >();
	
	void Awake()
	{
		// Two lists, one for each sheet that SheetCount reports.
		for( int index = 0; index < 2; ++index )
		{
			marketRecordList.Add( new List<ItemDataTableRecord>() );
		}
	}

	protected override void DataParserEventHandler( BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data )
	{
		if ( 1 <= data.row )
		{
			// Columns map in this order: identifier, crystal price, event flag, event rate, event
			// crystal price, order, tag identifier.
			ItemDataTableRecord itemPriceRecord = new ItemDataTableRecord( 
				data.Read().ToInt32(),
				data.Read().ToInt32(),
				data.Read().ToInt32(),
				data.Read().ToFloat(),
				data.Read().ToInt32(),
				data.Read().ToInt32(),
				data.Read().ToInt32()
			);

			Add( itemPriceRecord );
		}
	}

	protected override string DataFileName()
	{
		string [] dataFileName =
			{
				"ScriptData/TapZombie_PriceTable/ItemTable_Apple.csv",
				"ScriptData/TapZombie_PriceTable/ItemTable_Google.csv",
			};

		return dataFileName[ currentParsingSheetIndex ];
	}

	protected override int SheetCount()
	{
		return 2;
	}

	private void Add( ItemDataTableRecord record )
	{
		// A row from sheet 0 (Apple) goes to list 0, and a row from sheet 1 (Google) goes to list
		// 1.
		marketRecordList[currentParsingSheetIndex].Add( record );
	}

	public ItemDataTableRecord Get( Market market, int identifier )
	{
		var wheredRecord = from record in marketRecordList[(int)market] 
						   where record.identifier == identifier
						   select record;
		// First throws InvalidOperationException if the market has no record with this identifier.
		return Enumerable.First( wheredRecord );
	}
}

public class PriceDataTable : DataTableBase< PriceDataTable > 
{	
	// 상품 태그 (record.tagIdentifier); None, Best 는 태그 이미지를 숨긴다 (Best 값은 추정)
	public enum Tag { None = 0, Best }

	private List< List< PriceDataTableRecord > > marketRecordList = new List< List < PriceDataTableRecord > >();

	void Awake()
	{
		for( int index = 0; index < 2; ++index )
		{
			marketRecordList.Add( new List<PriceDataTableRecord>() );
		}
	}

	protected override void DataParserEventHandler( BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data )
	{
		if ( 1 <= data.row )
		{
			// Columns map in this order: identifier, base amount, bonus rate, final amount, price,
			// event flag, event bonus amount, event rate, order, tag identifier.
			PriceDataTableRecord record = new PriceDataTableRecord( 
				data.Read().ToInt32(),
				data.Read().ToInt32(),
				data.Read().ToFloat(),
				data.Read().ToInt32(),
				data.Read().ToFloat(),
				data.Read().ToInt32(),
				data.Read().ToInt32(),
				data.Read().ToFloat(),
				data.Read().ToInt32(),
				data.Read().ToInt32()
				);
			
			Add( record );			
		}
	}

	protected override string DataFileName()
	{
		string [] dataFileName =
			{
				"ScriptData/TapZombie_PriceTable/PriceTable_Apple.csv",
				"ScriptData/TapZombie_PriceTable/PriceTable_Google.csv",
			};

		return dataFileName[ currentParsingSheetIndex ];
	}

	protected override int SheetCount()
	{
		return 2;
	}

	private void Add( PriceDataTableRecord record )
	{
		marketRecordList[currentParsingSheetIndex].Add( record );
	}

	public PriceDataTableRecord Get( Market market, int identifier )
	{
		var wheredRecord = from record in marketRecordList[(int)market] 
			where record.identifier == identifier
			select record;
		// First throws InvalidOperationException if the market has no record with this identifier.
		return Enumerable.First( wheredRecord );
	}

	/// <summary>
	/// Returns true as soon as any record for the market has its event flag set. An empty market
	/// returns false.
	/// </summary>
	public bool IsEventAvailable( Market market )
	{
		List< PriceDataTableRecord > recordList = marketRecordList[(int)market];
		int count = recordList.Count;
		for( int i = 0; i < count; ++i )
		{
			if( recordList[i].eventValid )
			{
				return true;
			}
		}

		return false;
	}
}
