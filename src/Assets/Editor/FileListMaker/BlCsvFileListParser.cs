/*
 * Loads a two-column CSV through BlCsvParser into a dictionary and answers key lookups from it.
 * The constructor only records the path. Parsing opens the file, reads every line into m_TableData
 * and closes it, so GetData and IsExist find nothing until Parsing has run on an existing
 * resource.
 */
using System.Collections.Generic;

using VelmeTo;

public class BlCsvFileListParser
{
    private enum BLTABLE_FIELD
    {
        FIELD_NAME = 0,
        FIELD_DIRECTORY = 1
    }

    private Dictionary<string, string> m_TableData;
    private BlCsvParser m_Parser;


    #region Initializer & Finalizer
    public BlCsvFileListParser( string csvFilePath )
    {
        m_TableData = new Dictionary<string, string>();
        m_Parser = new BlCsvParser( csvFilePath );
    }
    #endregion //Initializer & Finalizer

    #region Parsing & ClearData
    /**
     * Parsing
     */
    public void Parsing()
    {
        // If the resource cannot be loaded, Parsing returns quietly and the table stays empty.
        if( false == m_Parser.FileOpen() )
        {
            return;
        }

        ParsingData();

        m_Parser.FileClose();
    }

    private void ParsingData()
    {
        if( null == m_TableData )
        {
            return;
        }

		string[] readLine;
		int Index_Key = (int) BLTABLE_FIELD.FIELD_NAME;
		int Index_Value = (int) BLTABLE_FIELD.FIELD_DIRECTORY;
        do
        {
            readLine = m_Parser.ReadLine( );

            if( null == readLine )
            {
                break;
            }
            else
            {
				// Column 0 is the key and column 1 the value, so each line must yield at least two
				// fields. A repeated key keeps its first value: rows a,x then a,y store a→x.
				if( false == m_TableData.ContainsKey(readLine[Index_Key]) )
				{
					m_TableData.Add( readLine[Index_Key], readLine[Index_Value] );
				}
            }
        }
        while( null != readLine );
    }
	#endregion //Parsing ClearData

    #region Get & IsExist
    public bool GetData(string key, out string data)
    {
        // On a miss, TryGetValue leaves data null and false is returned.
        bool result = m_TableData.TryGetValue(key, out data);
		if( result )
		{
			data = data.RemoveLastLineFeed();
        }
        return result;
    }

    public bool IsExist(string key)
    {
        return m_TableData.ContainsKey(key);
    }
    #endregion //Get & Contains
}
