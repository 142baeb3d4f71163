/*
 * Writes comma-separated rows to a file whose path gets .csv appended, overwriting any existing
 * file; each AddFileContext call writes one row, e.g. ("a","b") becomes a,b followed by a newline.
 * Because this is a struct, OpenFile, AddFileContext and CloseFile must go through the same
 * variable, since a copy taken before OpenFile keeps a null writer.
 */
using System.IO;
using System.Text;
using UnityEngine;

public struct BlCsvMaker
{
	private StreamWriter m_file;

    public void OpenFile(string filePath_Name)
	{
		filePath_Name = filePath_Name.Insert( filePath_Name.Length, ".csv" );
		
        m_file = new StreamWriter( filePath_Name, false );

    }

    public void CloseFile()
	{
		m_file.Flush();
        m_file.Close();
    }

    public void AddFileContext(params string[] context)
	{
		if (0 == context.Length)
		{
			return;
		}

		StringBuilder sbLine = new StringBuilder();
		for (int i = 0; i < context.Length; ++i)
		{
			sbLine.Append( context[i] );
			
			//개행이 아닐 경우 ','추가.
			if(i != context.Length - 1)
			{
				sbLine.Append( "," );
			}
		}
		sbLine.Append( "\n" );
		m_file.Write( sbLine.ToString() );
	}
}
