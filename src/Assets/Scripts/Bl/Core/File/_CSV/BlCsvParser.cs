/*
 * Reads a CSV text asset from Unity's Resources folder one row at a time. FileOpen loads the
 * asset, splits its text into lines and unloads it. After that, ReadLine returns one array of
 * fields per call and null past the last line, and FileClose drops the lines.
 */
using System;
using UnityEngine;

namespace VelmeTo
{
    public class BlCsvParser
    {
        private string m_filePath;
        private string[] m_seperateWord;
        private string[] m_seperateLine;

        private TextAsset m_fileAsset;
        private string[] m_fileContext = null;
        private int m_currentLine;


        public BlCsvParser(string filePath )
        {
            m_filePath = filePath;
            m_seperateWord = new string[ 1 ]{ "," };
            m_seperateLine = new string[ 1 ]{ "\n" };
            m_currentLine = 0;
        }

        public bool FileOpen()
        {
            m_fileAsset = Resources.Load( m_filePath ) as TextAsset;
            
            if( null == m_fileAsset )
            {
                return false;
            }

            // Empty entries are removed, so blank lines never reach ReadLine.
            m_fileContext = m_fileAsset.text.Split( m_seperateLine, StringSplitOptions.RemoveEmptyEntries );
            Resources.UnloadAsset( m_fileAsset );

            return true;
        }

        public string[] ReadLine()
        {
            // ReadLine needs a successful FileOpen with no FileClose since, because m_fileContext
            // is null otherwise. m_currentLine is set only in the constructor, so opening the file
            // again continues from the old index.
            if( m_fileContext.Length <= m_currentLine )
            {
                return null;
            }

            // Empty fields are dropped too, which shifts later columns left: a,,b yields [a, b].
            string[] readContext = m_fileContext[ m_currentLine ].Split( m_seperateWord, StringSplitOptions.RemoveEmptyEntries );

            ++m_currentLine;

            return readContext;
        }

        public string[] ReadAll()
        {
            return m_fileContext;
        }

        public void FileClose()
        {
			m_fileContext = null;
        }
    }
}
