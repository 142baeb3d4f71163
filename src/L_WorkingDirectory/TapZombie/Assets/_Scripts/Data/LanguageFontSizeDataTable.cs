/*
 * Loads a CSV of per-language font sizes and wraps text in rich-text size tags for the language in
 * the saved settings. Each data row after the header maps a language string to six ints indexed by
 * FontSizeType. The static helpers fetch the singleton table, look up the size for the saved
 * language, and either return a formatted string or edit a StringBuilder in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public enum FontSizeType
{
	Big_A = 0,
	Big_B,
	Mid_A,
	Mid_B,
	Small_A,
	Small_B
}

public class LanguageFontSizeDataTable : DataTableBase<LanguageFontSizeDataTable>
{
	// language -> font size of each FontSizeType
	Dictionary< string, int[] > recordDictionary = new Dictionary< string, int[] >();

	//////////////////////////////////////////////////////////////////
	// Virtuals
	//////////////////////////////////////////////////////////////////
	protected override void DataParserEventHandler(BlCSVParser sender,  BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
	{
		// Row 0 is skipped as the header; a later row with the same language replaces the earlier
		// one.
		if( 0 < data.row )
		{
			// string language, int Big_A, Big_B, Mid_A, Mid_B, Small_A, Small_B
			string language = data.Read().ToString();
			// Six slots, one per FontSizeType from Big_A = 0 to Small_B = 5, filled in column
			// order.
			int[] sizeArray = new int[6];
			for( int i = 0; i < sizeArray.Length; ++i ) {
				sizeArray[i] = data.Read().ToInt32();
			}
			recordDictionary[ language ] = sizeArray;
		}
	}

	protected override string DataFileName()
	{
		return "ScriptData/TapZombie_System/LanguageFontSize.csv";
	}

	// ----------------------------------
	// int Get( FontSizeType type )
	// ----------------------------------
	int Get( FontSizeType type )
	{
		// The Dictionary indexer throws KeyNotFoundException if the saved language has no CSV row;
		// for Mid_A it returns element 2 of that row.
		return recordDictionary[ BlSingleton<GameSaveDataManager>.Instance.gnb_setting.language ][ (int)type ];
	}

	public static string SetFontSize_Bold( FontSizeType type, string text )
	{
		return string.Format( "<size={0}><b>{1}</b></size>", BlSingleton<LanguageFontSizeDataTable>.Instance.Get( type ), text );
	}

	public static void SetFontSize_Bold( FontSizeType type, StringBuilder text )
	{
		// Insert at 0 followed by Append wraps the existing contents, so "Hi" becomes the size and
		// bold opening tags, then Hi, then the closing tags.
		text.Insert( 0, string.Format( "<size={0}><b>", BlSingleton<LanguageFontSizeDataTable>.Instance.Get( type ) ) ).Append( "</b></size>" );
	}

	public static string SetFontSize_Bold_Italic( FontSizeType type, string text )
	{
		return string.Format( "<size={0}><b><i>{1}</i></b></size>", BlSingleton<LanguageFontSizeDataTable>.Instance.Get( type ), text );
	}

	public static void SetFontSize_Bold_Italic( FontSizeType type, StringBuilder text )
	{
		text.Insert( 0, string.Format( "<size={0}><b><i>", BlSingleton<LanguageFontSizeDataTable>.Instance.Get( type ) ) ).Append( "</i></b></size>" );
	}
}
