/*
 * Wraps file and folder access under Unity's persistent data folder, plus one binary reader and
 * one binary writer per instance. The static helpers take paths relative to
 * Application.persistentDataPath and join them through ConvertToPersistentPath before calling
 * System.IO. ConvertToRelativePath strips that prefix back off the results. Instance use follows a
 * fixed order: WriteFile or ReadFile opens a stream on the path exactly as given, then the typed
 * Write, Read, Seek, pointer and size members act on that stream. CloseWriteFile or CloseReadFile
 * then releases it, so the same instance can open another file.
 */
using UnityEngine;
using System.Collections;

using System.IO;
using System.Text;
using System.Collections.Generic;

public class BlFileIO
{


	/// <summary>
	/// A null field means no file is open, and WriteFile, ReadFile and the Close methods test for
	/// that. Every Read, Write, pointer and size member uses these fields without a check, so
	/// calling one before opening throws NullReferenceException.
	/// </summary>
	private BinaryReader		m_reader 	= null;
	private BinaryWriter 		m_writer 	= null;
	
	/// <summary>
	/// Built on the first GetAvailableFreeSpace call and then reused; it describes the drive that
	/// holds Application.dataPath.
	/// </summary>
	private static DriveInfo 	m_driveInfo = null;

	public BlFileIO()
	{
		
	}
	
	/// <summary>
	/// One builder is shared by every static path conversion and reset to length zero on each use,
	/// so only the string returned by ToString lasts past the call.
	/// </summary>
	private static StringBuilder m_strBuilder = null;
	//---------------------------------------------------------------
	//---------------------------------------------------------------
	private static string ConvertToPersistentPath( string path )
	{
		if (m_strBuilder == null)
		{
			m_strBuilder = new StringBuilder();
		}

		// Clears the text left from the previous call before building; e.g. "Datas/a.png" becomes
		// persistentDataPath + "/Datas/a.png".
		m_strBuilder.Length = 0;
		m_strBuilder.Append(Application.persistentDataPath);
		m_strBuilder.Append("/");
		m_strBuilder.Append(path);

		return m_strBuilder.ToString();
	}
	
	//  "Application.persistentDataPath/Datas/Texture1.png"
    //  걷어 낼 경로         ([                     ) + 1/(슬래시 / 문자열의 길이 1)
	public static string ConvertToRelativePath( string absolutePath )
	{
		// The +1 drops the '/' that ConvertToPersistentPath inserts. E.g. with persistentDataPath
		// "/p" (length 2), "/p/Datas/Texture1.png" loses 3 chars and becomes "Datas/Texture1.png".
		// The input must begin with that prefix and be at least that long, or Remove throws
		// ArgumentOutOfRangeException.
		int nOritinalPathLength = Application.persistentDataPath.Length + 1;
		return absolutePath.Remove( 0, nOritinalPathLength );
	}
	
	//------------------------------------------------------------
	// 
	// Foler Exist
	// File Exist
	//------------------------------------------------------------
	public static bool IsExistFolder( string folderName_path )
	{
		return Directory.Exists( ConvertToPersistentPath(folderName_path) );
	}
	
	public static bool IsExistFile( string fileName_path )
	{
		return File.Exists( ConvertToPersistentPath( fileName_path ) );
	}
	
	//------------------------------------------------------------
	// 해당 경로의 하부 경로명( 폴더)을 배열 형태로 반환
	//------------------------------------------------------------
	public static string[] GetSubFolerArray(string path)
	{
		// Returns full paths as Directory.GetDirectories gives them; the RelativePath variant
		// below strips the persistent prefix instead.
		return Directory.GetDirectories(ConvertToPersistentPath(path));
	}

	//------------------------------------------------------------
	// 해당 경로의 하부 경로명( 폴더)을 배열 형태로 반환
	//------------------------------------------------------------
	public static string[] GetSubFolerArrayRelativePath(string path)
	{
		string[] sources = Directory.GetDirectories(ConvertToPersistentPath(path));

		int count = sources.Length;
		for (int i = 0; i < count; i++)
		{
			// Rewrites the array in place, so the caller gets paths relative to persistentDataPath
			// that can be passed straight back into the static helpers here.
			sources[i] = ConvertToRelativePath( sources[i] );
		}

		return sources;
	}
	//------------------------------------------------------------
	// 해당 경로의 파일명을 배열 형태로 반환
	//------------------------------------------------------------
	public static string[] GetFileArray( string path )
	{
		// Full paths of files directly in this folder; subfolders are not searched.
		return Directory.GetFiles( ConvertToPersistentPath(path) );
	}
	
	//------------------------------------------------------------
	// 
	// Create
	// Delete
	//------------------------------------------------------------
	public static void DeleteFolder( string folderName_path , bool bPersistentPath )
	{
		// Iterative depth-first delete. A folder is removed only once it has no subfolders,
		// because non-recursive Directory.Delete needs the folder empty.
		Stack<string> stack = new Stack<string>();
		
		// When false, the path is used as given, so folders outside persistentDataPath can be
		// deleted too.
		if( bPersistentPath == true )
		{
			folderName_path = ConvertToPersistentPath(folderName_path);
		}
		
		stack.Push(folderName_path);

		while( stack.Count != 0 )
		{
			string topPath = stack.Pop();
			string[] subFolderArray = Directory.GetDirectories( topPath );
			
			int subFolderCount = subFolderArray.Length;
			if( subFolderCount > 0 )
			{
				// The parent goes back under its first child, so it is revisited after that child
				// is gone and its folder list is read again. E.g. for A with B and C: pop A, push
				// A and B, delete B; pop A, push A and C, delete C; pop A, which has no subfolders
				// left, and delete it.
				stack.Push(topPath);
				stack.Push(subFolderArray[0]);
			}
			else
			{
				// Leaf folder: its files are deleted first so that Directory.Delete finds it
				// empty.
				string[] subFileArray = Directory.GetFiles( topPath );
				subFolderCount = subFileArray.Length;
				
				for( int i = 0 ; i < subFolderCount ; ++i )
				{
					File.Delete( subFileArray[i] );
				}
				
				Directory.Delete(topPath);
			}
		}
	}

	public static void DeleteFile(string fileName_path)
	{
		File.Delete( ConvertToPersistentPath(fileName_path) );
	}
	
	//------------------------------------------------------------
	// 폴더 경로
	// PersistentDataPath 를 참조하는지 여부 
	//------------------------------------------------------------
	public static void CreateFolder( string folderName_path , bool bPersistentPath )
	{
		// Directory.CreateDirectory also creates missing parent folders and does nothing if the
		// folder already exists.
		if( bPersistentPath == true )
		{
			folderName_path = ConvertToPersistentPath( folderName_path );
		}
		Directory.CreateDirectory( folderName_path );
	}
		
	//------------------------------------------------------------
	// 
	// Write File
	//------------------------------------------------------------
	public static long GetAvailableFreeSpace()
	{
		// DriveInfo is built once from the root of Application.dataPath and kept;
		// AvailableFreeSpace is read from it on each call.
		if( m_driveInfo == null )
		{
			m_driveInfo =  new DriveInfo( System.IO.Path.GetPathRoot(Application.dataPath) );// 드라이브 정보
		}		

		return m_driveInfo.AvailableFreeSpace;
	}
	
	public bool WriteFile( string fileName_path )
	{
		bool bWriteFlow = true;
		// Opens only when no writer is open; FileMode.Create makes a new file or truncates an
		// existing one. If a writer is already open, nothing is opened, false is returned and the
		// current file stays in use. The path is not joined with persistentDataPath.
		if (m_writer == null)
		{
			m_writer = 
				new BinaryWriter( new FileStream(fileName_path, FileMode.Create) );
		}
		else
		{
			bWriteFlow = false;
		}
		return bWriteFlow;
	}

	//------------------------------------------------------------
	// 
	// Read File
	//------------------------------------------------------------
	public bool ReadFile( string fileName_path )
	{
		bool bReadFlow = true;
		// As with WriteFile, a second call while a reader is open returns false. FileMode.Open
		// throws if the file does not exist.
		if (m_reader == null)
		{
			m_reader = 
				new BinaryReader (new FileStream(fileName_path, FileMode.Open));
		}
		else
		{
			bReadFlow = false;
		}
		
		return bReadFlow;
	}
	
	//------------------------------------------------------------
	// 
	// Close Write File
	//------------------------------------------------------------
	public void CloseWriteFile()
	{
		if (m_writer != null)
		{
			// Flush pushes buffered bytes out before Close. Resetting to null lets WriteFile open
			// a new file on this instance.
			m_writer.Flush();
			m_writer.Close();
			m_writer = null;
		}
	}
	
	//------------------------------------------------------------
	// 
	// Close Read File
	//------------------------------------------------------------
	public void CloseReadFile()
	{
		if (m_reader != null)
		{
			// Resetting to null lets ReadFile open another file afterward.
			m_reader.Close();
			m_reader = null;
		}
	}
	
	//------------------------------------------------------------
	// 
	// Seek
	//------------------------------------------------------------	
	public void SeekStreamFile(int offset, SeekOrigin origin, BlStreamType type)
	{
		// The writer moves through BinaryWriter.Seek and the reader through its base stream
		// directly. Any type value matching neither branch does nothing.
		if (type == BlStreamType.WriteType)
		{
			m_writer.Seek(offset, origin);
		}
		else if( type == BlStreamType.ReadType )
		{
			m_reader.BaseStream.Seek(offset, origin);
		}
	}
	
	//------------------------------------------------------------
	// 
	// File Pointer
	//------------------------------------------------------------
	public long WriteFilePointer
	{
		get 
		{
			// Byte offset where the next Write lands. Setting it is a long-offset alternative to
			// SeekStreamFile with SeekOrigin.Begin.
			return m_writer.BaseStream.Position;
		}
		set 
		{
			m_writer.BaseStream.Position = value;
		}
	}
	
	public long ReadFilePointer
	{
		get 
		{
			// Byte offset the next Read starts from.
			return m_reader.BaseStream.Position;
		}
		set 
		{
			m_reader.BaseStream.Position = value;
		}
	}
	
	//------------------------------------------------------------
	// 
	// Stream Size
	//------------------------------------------------------------	
	public long GetStreamSize( BlStreamType type )
	{
		// Stays 0 for a type value that matches neither branch.
		long tempLongValue = 0;
		if (type == BlStreamType.WriteType)
		{
			tempLongValue = m_writer.BaseStream.Length;
		}
		else if (type == BlStreamType.ReadType)
		{
			tempLongValue = m_reader.BaseStream.Length;
		}
		
		return tempLongValue;
	}
	
	//------------------------------------------------------------
	// 
	// Write
	//------------------------------------------------------------
	public void Write(bool value)
	{
		m_writer.Write(value);
	}
	
	public void Write(byte value)
	{
		m_writer.Write(value);
	}

	public void Write(byte[] value)
	{
		m_writer.Write(value);
	}

	public void Write(char value)
	{
		m_writer.Write(value);
	}
	
	public void Write(char[] value)
	{
		m_writer.Write(value);
	}
	
	public void Write(decimal value)
	{
		m_writer.Write(value);
	}
	
	public void Write(double value)
	{
		m_writer.Write(value);
	}
	
	public void Write(short value)
	{
		m_writer.Write(value);
	}
	
	public void Write(int value)
	{
		m_writer.Write(value);
	}
	
	public void Write(long value)
	{
		m_writer.Write(value);
	}
	
	public void Write(sbyte value)
	{
		m_writer.Write(value);
	}
	
	public void Write(float value)
	{
		m_writer.Write(value);
	}
	
	public void Write(string value)
	{
		// BinaryWriter writes a length prefix before the UTF-8 bytes, which is the layout
		// ReadString expects when reading back.
		m_writer.Write(value);
	}
	
	public void Write(ushort value)
	{
		m_writer.Write(value);
	}
	
	public void Write(uint value)
	{
		m_writer.Write(value);
	}
	
	public void Write(ulong value)
	{
		m_writer.Write(value);
	}
	
	public void Write(byte[] value , int index, int count)
	{
		// Writes count items starting at index; the range must lie inside the array or
		// BinaryWriter throws.
		m_writer.Write(value, index, count);
	}
	
	public void Write(char[] value , int index, int count)
	{
		m_writer.Write(value, index, count);
	}

	//------------------------------------------------------------
	// 
	// Read
	// 
	//------------------------------------------------------------
	public bool ReadBoolean()
	{
		return m_reader.ReadBoolean();
	}
	
	public byte ReadByte()
	{
		return m_reader.ReadByte();
	}

	public byte[] ReadBytes( int count )
	{
		// Can return fewer than count bytes if the stream ends first.
		return m_reader.ReadBytes(count);
	}

	public char ReadChar()
	{
		return m_reader.ReadChar();
	}

	public char[] ReadChars( int count )
	{
		return m_reader.ReadChars( count );
	}

	public decimal ReadDecimal()
	{
		return m_reader.ReadDecimal();
	}

	public double ReadDouble()
	{
		return m_reader.ReadDouble();
	}

	public short ReadInt16()
	{
		return m_reader.ReadInt16();
	}

	public int ReadInt32()
	{
		return m_reader.ReadInt32();
	}

	public long ReadInt64()
	{
		return m_reader.ReadInt64();
	}

	public sbyte ReadSByte()
	{
		return m_reader.ReadSByte();
	}

	public float ReadSingle()
	{
		return m_reader.ReadSingle();
	}

	public string ReadString()
	{
		return m_reader.ReadString();
	}

	public ushort ReadUInt16()
	{
		return m_reader.ReadUInt16();
	}

	public uint ReadUInt32()
	{
		return m_reader.ReadUInt32();
	}

	public ulong ReadUInt64()
	{
		return m_reader.ReadUInt64();
	}

	public int Read( byte[] buffer, int index, int count )
	{
		// Returns how many bytes were actually read, 0 at end of stream.
		return m_reader.Read( buffer, index, count );
	}

	public int Read( char[] buffer, int index, int count )
	{
		return m_reader.Read( buffer, index, count );
	}
}
