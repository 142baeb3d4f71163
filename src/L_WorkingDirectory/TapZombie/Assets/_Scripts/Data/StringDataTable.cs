/*
 * Loads localized strings from a per-language CSV into a dictionary keyed by name, and maps
 * LanguageType values to language names. Each row after row 0 becomes a name/text record. Reload
 * clears the dictionary and the Initialized flag before re-running the base Init, so the next
 * parse starts empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StringDataTable : DataTableBase<StringDataTable>
{
	/// <summary>
	/// Order must match LanguageType, because GetLanguageName indexes this array with the enum's
	/// integer value. For example, German is 5, which gives languageSet[5], "German".
	/// </summary>
	public string[] languageSet = new string[]
	{
		"English",
		"Korean",
		"Japanese",
		"ChineseSimplified",
		"ChineseTraditional",
		"German",
		"Spanish",
		"French",
		"Italian",
		"Portuguese",
		"Russian",
		"Turkish"
	};

	Dictionary< string, StringDataTableRecord > recordDictionary = new Dictionary< string, StringDataTableRecord >();

	public enum LanguageType
	{
		English = 0,
		Korean,
		Japanese,
		ChineseSimplified,
		ChineseTraditional,
		German,
		Spanish,
		French,
		Italian,
		Portuguese,
		Russian,
		Turkish,
		/// <summary>
		/// Max equals the entry count, 12. GetLanguageName maps it, and any value at or past the
		/// array length, to English.
		/// </summary>
		Max
	};

	///////////////////////////////////////////////////////////////////
	// Engine Callbacks
	///////////////////////////////////////////////////////////////////
	void Awake()
	{
	}
	
	//////////////////////////////////////////////////////////////////
	// Public Functions
	//////////////////////////////////////////////////////////////////
	public IEnumerator Reload()
	{
		// Clearing is required because Add uses Dictionary.Add, which throws ArgumentException
		// when a re-parse inserts a name that is already present.
		recordDictionary.Clear();
		Initialized = false;
		yield return StartCoroutine( base.Init() );	
	}
	
	//////////////////////////////////////////////////////////////////
	// Virtuals
	//////////////////////////////////////////////////////////////////	
	protected override void DataParserEventHandler(BlCSVParser sender,  BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
	{
		string name = null;
		string test = null;
			
		if( 0 < data.row )
		{
			name = data.Read().ToString();
			test = data.Read().ToString();
			StringDataTableRecord record = new StringDataTableRecord( name, test );
			Add( record );
		}
	}
	
	protected override string DataFileName()
	{
		string path = string.Empty;

		path = "ScriptData/TapZombie_String/";
		path = path.Append( BlSingleton<GameSaveDataManager>.Instance.gnb_setting.language );
		path = path.Append( ".csv" );

		return path;
	}
	
	protected override int SheetCount()
	{
		return 1;
	}
	
	// -------------------------------------------
	// void Add( StringDataTableRecord record )
	// -------------------------------------------
	void Add( StringDataTableRecord record )
	{
		// A duplicate name within one CSV throws ArgumentException here rather than replacing the
		// earlier entry.
		recordDictionary.Add( record.name, record );
	}

	// ----------------------------------
	// public string Get( string name )
	// ----------------------------------
	public string Get( string name )
	{
		// The indexer throws KeyNotFoundException for a name that is absent from the loaded
		// language's file.
		return recordDictionary[name].text;
	}
	
	// ---------------------------------
	// public bool CheckAvailableLanguage( string language )
	// ---------------------------------
	public bool CheckAvailableLanguage(string language)
	{
		bool result = false;
		
		for(int i=0; i<languageSet.Length; i++) {
			// String.CompareTo is culture-sensitive and case-sensitive, so "english" does not
			// match "English" and the method returns false.
			if(languageSet[i].CompareTo(language) == 0) {
				result = true;
				break;
			}
		}
		return result;
	}
	
	// ---------------------------------
	// public string GetLanguageName( LanguageType type )
	// ---------------------------------
	public string GetLanguageName(LanguageType type)
	{
		int index = (int)type;
		if( index >= languageSet.Length ) {
			return languageSet[(int)0];
		}
		else {
			return languageSet[(int)type];
		}
	}
}

public class StringDataTableRecord
{
	/* constructor */
	public StringDataTableRecord( string _name, string _text ) {
		name	= _name;
		text	= _text;
	}

	/* public - Field declaration */
	public string name	{ get; private set; }
	public string text	{ get; private set; }

	// -----------------------------
	// public void Log()
	// -----------------------------
	public void Log()
	{
	}
}
