/*
 * Scans a folder tree breadth-first, keeps one entry per file name along with a path shortened
 * according to BlOption, and writes the entries as a two-column CSV through BlCsvMaker. MakeFile
 * stores the option first, because OptimizeDirectory reads it during the scan. GetFileList then
 * fills m_fileNameList, and MakeCsvFile writes it. The list is never cleared, so a second MakeFile
 * call on the same instance also writes the earlier entries.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class BlCsvFileListMaker
{
	/// <summary>
	/// Values are separate bits, tested with a bitwise AND in OptimizeDirectory; Optimize_Nothing
	/// sets neither tested bit, so paths stay full.
	/// </summary>
	public enum BlOption
	{
		Optimize_Nothing = 1,
		Optimize_ResourcesFolder = 2,
		Optimize_RootFolder = 4,
    }
    private struct BlFileName
    {
        public string Name;
        public string Directory;
    };

    private string m_FILENAME = "FileName"; 
    private string m_FILEDIRECTORY = "FileDirectory";

    private List<BlFileName> m_fileNameList;
    private BlOption m_fileListOption;

    public BlCsvFileListMaker()
    {
        m_fileNameList = new List<BlFileName>();
    }

	public void MakeFile(string extractPath, string filePath_Name, BlOption option)
	{
		m_fileListOption = option;
		
		GetFileList( extractPath );
		MakeCsvFile( filePath_Name );
	}

	/// <summary>
	/// An empty rootPath returns without scanning. Queued directories are read level by level,
	/// which decides which duplicate name is seen last.
	/// </summary>
	private void GetFileList(string rootPath)
	{
		if( rootPath.Length <= 0 )
		{
			return;
		}

        Queue<DirectoryInfo> qDirInfo = new Queue<DirectoryInfo>();
        DirectoryInfo dirInfo = new DirectoryInfo( rootPath );
        qDirInfo.Enqueue( dirInfo );

        while( qDirInfo.Count != 0 )
        {
            dirInfo = qDirInfo.Dequeue();

            //Get File
            FileInfo[] fileInfo = dirInfo.GetFiles();
            for( int i = 0; i < fileInfo.Length; ++i )
            {
			    if( IsExceptionFile( fileInfo[i].Name ) )
			    {
				    continue;
				}

                BlFileName file;
                file.Name = fileInfo[i].Name;
                file.Directory = OptimizeDirectory( rootPath, fileInfo[i].FullName );

                // A name already listed keeps its position but takes this file's path.
                if( !CheckOverlapList( file ) )
                {
                    m_fileNameList.Add( file );
                }
            }

            //Get Folder
            DirectoryInfo[] dirArray = dirInfo.GetDirectories();
            for( int i = 0; i < dirArray.Length; ++i )
            {
                qDirInfo.Enqueue( dirArray[i] );
            }
        }
	}

    private bool IsExceptionFile( string fileName )
    {
		bool isException = false;
		if( fileName.EndsWith(".meta") || fileName.StartsWith(".") )
		{
			isException = true;
		}
		return isException;
    }

    /// <summary>
    /// The Resources bit wins when both are set, since the root check is only an else branch.
    /// Resources cuts from the last dot and drops everything through "/Resources/", so
    /// ".../Resources/ui/icon.png" gives "ui/icon". Root drops everything through basePath, so base
    /// "Assets/Data" with ".../Assets/Data/a/b.txt" gives "/a/b.txt". If no match is found, the
    /// path returned is unchanged apart from any cut.
    /// </summary>
    private string OptimizeDirectory( string basePath, string directoryName )
	{
		int index = -1;
		if( (m_fileListOption & BlOption.Optimize_ResourcesFolder) == BlOption.Optimize_ResourcesFolder )
		{
			string resString = "/Resources/";
			index = directoryName.LastIndexOf( "." );
			if( index > 0 )
			{
				directoryName = directoryName.Remove( index );
				index = directoryName.IndexOf( resString );
				if( index >= 0 )
				{
					index += resString.Length;
				}
			}
		}
		else if( (m_fileListOption & BlOption.Optimize_RootFolder) == BlOption.Optimize_RootFolder )
        {
            index = directoryName.IndexOf( basePath );
            if( index >= 0 )
            {
                index += basePath.Length;
            }
        }

		if( index < 0 )
		{
			return directoryName;
		}

        return directoryName.Remove( 0, index );
	}

    /// <summary>
    /// With nothing collected, this returns false and no file is written; otherwise it writes the
    /// header row, then one row per entry.
    /// </summary>
    private bool MakeCsvFile(string filePath_Name)
    {
        if( m_fileNameList.Count == 0)
        {
			return false;
		}
		BlCsvMaker csv = new BlCsvMaker();
		csv.OpenFile( filePath_Name );
		csv.AddFileContext( new string[2]{m_FILENAME, m_FILEDIRECTORY} );
		for( int i = 0, imax = m_fileNameList.Count; i < imax; ++i )
		{
            csv.AddFileContext( new string[2] { m_fileNameList[i].Name, m_fileNameList[i].Directory } );
		}
		csv.CloseFile();

        return true;
    }

    /// <summary>
    /// Matches on Name alone, so same-named files in different folders collapse into the first
    /// entry, which holds the last directory scanned.
    /// </summary>
    private bool CheckOverlapList( BlFileName target )
    {
        bool hasOverlap = false;

        for( int i = 0; i < m_fileNameList.Count; ++i )
        {
            if( m_fileNameList[i].Name == target.Name )
            {
                BlFileName temp = m_fileNameList[i];
                temp.Directory = target.Directory;
                m_fileNameList[i] = temp;
                hasOverlap = true;
                break;
            }
        }
        
        return hasOverlap;
    }
}
