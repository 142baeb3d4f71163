//-------------------------------------------------------------------
// BlFilePath.cs
//-------------------------------------------------------------------
using UnityEngine;

using System;
using System.IO;

using System.Text;

/// <summary>
/// Wraps one path string and reads it with System.IO.Path or string search. Apart from Clear and
/// FileExtension_Change, every method leaves Path as it is and returns a new object or string.
/// </summary>
public class BlFilePath : BlObject<BlFilePath>
{
	public string Path;
	
	//------------------------------------------------------------
	// 
	//------------------------------------------------------------
	public BlFilePath( string path1, string path2 )
	{
		// Path.Combine joins with the platform separator, but if path2 is rooted it returns path2
		// alone.
		Path = System.IO.Path.Combine(path1,path2);// 폴더의 경로 , 파일의 경로 
	}
	
	public BlFilePath( string path )
	{
		Path = path;
	}
	
	//------------------------------------------------------------
	// 
	//------------------------------------------------------------
	public static BlFilePath Create( string path1, string path2 )
	{
		return new BlFilePath( path1, path2 );
	}
	
	public static BlFilePath Create( string path )
	{
		return new BlFilePath( path );
	}
	
	//------------------------------------------------------------
	//------------------------------------------------------------
	public override string LogString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("File path( ");
		stringBuilder.Append(Path);
		stringBuilder.Append(" )");
		
		return stringBuilder.ToString();
	}
	
	//------------------------------------------------------------
	// 
	//------------------------------------------------------------
	public string Extension()
	{
		return System.IO.Path.GetExtension(Path);
	}
	
	public BlFilePath DirectoryPath()
	{
		return new BlFilePath( System.IO.Path.GetDirectoryName(Path) );
	}
	
	public BlFilePath DirectoryParent()
	{
		// Splits only on '/', unlike GetDirectoryName in DirectoryPath; e.g. "Datas/kr/a.tga"
		// gives "Datas/kr". With no '/', the index is -1 and Substring throws.
		int sepIdx = Path.LastIndexOf('/');
		return new BlFilePath( Path.Substring(0, sepIdx) );
	}

    // instead of Extension()

    // gets the file name and extension
    public string FileName()
    {
        return System.IO.Path.GetFileName( Path );
    }

    // Gets the file name without extension
    public string FileNameWithoutExtension()
    {
        return System.IO.Path.GetFileNameWithoutExtension( Path );
    }

    // Get the file extsion
    public string FileExtension()
    {
        return System.IO.Path.GetExtension( Path );
    }

    // Gets the path without filename and without extension
    public string PathWithoutFileName()
    {
        return System.IO.Path.GetDirectoryName( Path );
    }

    // Gets the path without extension (uses substring until last index of ".")
    public BlFilePath PathWithoutFileExtension()
    {
        // Drops as many trailing chars as the extension has, dot included. E.g. "Datas/a.tga"
        // minus ".tga" (4) gives "Datas/a"; a path with no extension comes back unchanged.
        return new BlFilePath(this.Path.Substring(0, (this.Path.Length - FileExtension().Length) ));
    }


	//------------------------------------------------------------
	// 
	// 발췌 뒤의 경로를 구하는 메서드
	//		Datas/kr/effect_kr/particula_1.tga	
	//
	// 발췌 메서드 
	//		Datas
	//
	// 리턴 경로
	//		Datas/kr/effect_kr/particula_1.tga
	//
	// 옵션
	//		ture  - Datas/~	
	//		false - kr/~
	//------------------------------------------------------------
	public BlFilePath SubPathFrom( string newRootDirectoryName, bool bIncludeRootDirectoryInPath )
	{
		if (bIncludeRootDirectoryInPath)
		{
			// IndexOf takes the first match anywhere, even inside a longer folder name. If the
			// name is absent, the index is -1 and Substring throws.
			return new BlFilePath(Path.Substring(Path.IndexOf(newRootDirectoryName)));
		}

		return new BlFilePath(Path.Substring(Path.IndexOf(newRootDirectoryName))).SubPath();
	}

	//------------------------------------------------------------
	// 
	//------------------------------------------------------------
	public BlFilePath SubPath()
	{
		BlFilePath result = new BlFilePath(Path);
		// A leading '/' is cut first so the next step drops the first folder name rather than an
		// empty one. E.g. "/Datas/kr/a.tga" becomes "Datas/kr/a.tga", then "kr/a.tga". A path with
		// no '/' comes back whole, because -1 + 1 is 0, and an empty Path throws on Path[0].
		if (result.Path[0] == '/')
		{
			result = new BlFilePath(result.Path.Substring(result.Path.IndexOf("/") + 1));
		}
		return new BlFilePath(result.Path.Substring(result.Path.IndexOf("/") + 1));
	}
	
	//------------------------------------------------------------
	// 
	//------------------------------------------------------------
	public override string ToString()
	{
		return Path;
	}
	
	//------------------------------------------------------------
	// 
	// c# null
	//------------------------------------------------------------
	public void Clear()
	{
		// 경로를 널로 바꿔 줌.
		Path = null;
	}
	
	public void FileExtension_Change( string newFileExtension )
	{
		// ChangeExtension replaces the part after the last dot, or appends one if there is none; a
		// null newFileExtension removes the extension.
		Path = System.IO.Path.ChangeExtension(Path,newFileExtension);
	}
}
