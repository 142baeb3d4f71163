//------------------------------------------------------------
// BlFileManager.cs
//
// 파일입출력 기능
//	Exists( const String path )
//  Remove( const String path ) 
//  IsDirectory( const String path )
//
//  Load( const String path ) -> Vector.<uint8>
//  Write( const path:String, bytes:Vector.<uint8>, offset:int, count:int )

//  FilesAtPath( const directoryPath:String ) -> Array.<String>
//  DirectoriesAtPath( const directoryPath:String )  -> Array.<String>
//------------------------------------------------------------
using UnityEngine;
using System;

using System.IO;
using System.Collections;


/// <summary>
/// Stateless static helpers that use full paths exactly as given. Write goes through
/// FileStream_Open and FileStream_Close, and AssetFileFullPath walks Application.dataPath with
/// FilesAtPath and DirectoriesAtPath.
/// </summary>
public class BlFileManager
{
	//------------------------------------------------------------
	//
	// 경로안에 파일 유효성 확인
	//------------------------------------------------------------
	public static bool Exists( string fullPath ) 
	{
		return File.Exists(fullPath);
	}
	
	public static bool Exists( BlFilePath fullPath ) 
	{
		return File.Exists( fullPath.Path );
	}
	
    //------------------------------------------------------------
    // 
    // 경로에 파일 삭제 function
    //------------------------------------------------------------
    public static void Remove( string fullPath )
    {
        File.Delete( fullPath );
    }
	
	//------------------------------------------------------------
	// 
	// 경로에 폴더 체크
	//------------------------------------------------------------
    public static bool IsDirectory( string fullPath )
	{
		// GetAttributes throws when nothing exists at the path, so a missing path gives an
		// exception rather than false. The Directory flag is tested with a mask because other
		// attribute bits may also be set.
		FileAttributes attr = File.GetAttributes( fullPath );

		if( (attr & FileAttributes.Directory) == FileAttributes.Directory )
		{
			return true;
		}
		return false;
	}
	
	//------------------------------------------------------------
	// 
	// 경로에서 파일 읽어 들여 바이트 형태로 변환
	//------------------------------------------------------------
	public static byte[] Load( string fullPath )
	{
		byte[] databyte;
		
		databyte = File.ReadAllBytes(fullPath);

		return databyte;
	}
	
	//------------------------------------------------------------
	// 
	// 경로에 파일을 바이트 형태로 저장
	//------------------------------------------------------------	
	public static void Write( string fullPath , byte[] bytes )
	{
		// Writes the whole array; a null array throws here on bytes.Length.
		Write( fullPath , bytes, 0, bytes.Length );
	}

	public static void Write( string fullPath , byte[] bytes, int offset, int count )
	{
		// Any existing file is deleted first, then FileStream_Open recreates it with
		// FileMode.Create. The file ends up holding exactly count bytes taken from offset.
		if( Exists(fullPath) == true )
		{
		    Remove( fullPath );
		}
		
		FileStream stream = FileStream_Open( fullPath );
		stream.Write( bytes, offset , count );
		FileStream_Close( stream );
	}
	
	//------------------------------------------------------------
	// 에셋 경로 반환
	//------------------------------------------------------------
	public static string AssetPath()
	{
		return Application.dataPath;
	}
	
	//
	public static string AssetFileFullPath( string fileName )
	{
		// Depth-first search under Application.dataPath for the first file whose name plus
		// extension equals fileName by case-sensitive comparison; returns its full path, or null.
		// A folder's files are checked before its subfolders are pushed, and the last subfolder
		// listed is searched first. With duplicate names, which one wins therefore depends on
		// listing order.
		string assetPath = AssetPath();
		
		string returnPath = null;
		
		Stack pathStack = new Stack();
		pathStack.Push( assetPath );
		
		while( pathStack.Count > 0 )
		{
			string topPath = (string)pathStack.Pop();
			string[] files = FilesAtPath( topPath );
			
			int count = files.Length;
			for( int i = 0 ; i < count ; ++i )
			{
				string filePath = Path.GetFileName( files[i] );
				if( filePath.Equals(fileName) )
				{
					returnPath = files[i];
					break;
				}
			}
			
			// A match ends the whole search, not just this folder's file loop.
			if( returnPath != null )
			{
				break;
			}
			
			string[] directories = DirectoriesAtPath( topPath );
			count = directories.Length;
			for( int i = 0 ; i < count ; ++i )
			{
				pathStack.Push( directories[i] );
			}
	    }
		
		return returnPath;
	}
	
	//------------------------------------------------------------
	// 
	// 
	//------------------------------------------------------------
	public static bool AssetFileExists( string fileName )
	{		
		// Runs the full tree search, so it costs as much as AssetFileFullPath.
		string result = AssetFileFullPath( fileName );
        if ( result == null )
        {
            return false;
        }
        return true;
	}
	
	//------------------------------------------------------------
	// 
	// 파일이 가지고 있는 하부 경로를 배열로 반환
	//------------------------------------------------------------
	public static string[] FilesAtPath( string directoryPath )
	{	
		ArrayList filePathList = new ArrayList();
		// Goes through an ArrayList into a new array; the result holds the same paths, in the same
		// order, as Directory.GetFiles.
		string[] paths = Directory.GetFiles( directoryPath );
		
		int count = paths.Length;
		for( int i = 0 ; i < count ; ++i )
		{
			filePathList.Add( paths[i] );
		}
		
		string[] returnFiles= new string[filePathList.Count];
		
		for( int i = 0 ; i < filePathList.Count ; ++i )
		{
			returnFiles[i] = (string)filePathList[i];
		}
		
		return returnFiles;
	}
	
	//------------------------------------------------------------
	// 
	// 해당 경로
	//------------------------------------------------------------
	public static string[] DirectoriesAtPath( string directoryPath )
	{
		ArrayList filePathList = new ArrayList();
		// Same copy pattern as FilesAtPath, for the direct subfolders.
		string[] paths = Directory.GetDirectories(directoryPath);
		
		int count = paths.Length;
		for( int i = 0 ; i < count ; ++i )
		{
			filePathList.Add( paths[i] );
		}
		
		String[] returnFiles = new string[filePathList.Count];
		
		for( int i = 0 ; i < filePathList.Count ; ++i )
		{
			returnFiles[i] = (string)filePathList[i];
		}
		return returnFiles;
	}
	
	//------------------------------------------------------------
	// 
	// 
	//------------------------------------------------------------
	public static string PersistentDataPath()
	{
		return Application.persistentDataPath;
	}
	
	//------------------------------------------------------------
	//------------------------------------------------------------
	public static BlMemoryStream LoadAsMemoryStream( string fullPath )
	{
		// Loads the whole file into a new stream and rewinds to 0, so the caller reads from the
		// first byte.
		BlMemoryStream memoryStream = new BlMemoryStream();
		byte[] bytes = Load(fullPath);
		
		memoryStream.Write( bytes, 0, bytes.Length );
		memoryStream.Position = 0;
		
		return memoryStream;
	}
	
	//------------------------------------------------------------
	//------------------------------------------------------------
	public static void Write( string fullPath , BlMemoryStream memoryStream )
	{
		// The file gets the stream's content from byte 0 to Length whatever the current position.
		// The position is then restored so the caller continues where it was.
		long origPosition = memoryStream.Position;
		memoryStream.Position = 0;
		
		// Length bounds the bytes taken from GetBuffer(), so the file gets only Length bytes even
		// if that array is larger.
		Write( fullPath, memoryStream.GetBuffer(), 0, (int)memoryStream.Length );
		
		memoryStream.Position = origPosition;
	}
	
	//------------------------------------------------------------
	// File
	//------------------------------------------------------------
	public static FileStream FileStream_Open( string fullPath , FileMode fileMode )
	{
		FileStream fileStream = File.Open( fullPath, fileMode );
		return fileStream;
	}
	
	//------------------------------------------------------------
	// 
	//------------------------------------------------------------
	public static FileStream FileStream_Open( string fullPath )
	{
		// FileMode.Create makes a new file or truncates an existing one.
		return FileStream_Open( fullPath, FileMode.Create );
	}
	
	//------------------------------------------------------------
	// 
	//------------------------------------------------------------
	public static void FileStream_Close( FileStream fileStream )
	{
		fileStream.Close();
	}
}
