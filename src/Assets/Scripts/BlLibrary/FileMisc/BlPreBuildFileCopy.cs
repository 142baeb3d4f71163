using UnityEngine;
using System;

using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

//------------------------------------------------------------
// 에디터에 드래그앤드랍으로 등록한 리스트를 통해 폴더를 카피하는 기능
//------------------------------------------------------------
public class CopyFolderPathInfo
{
	//[SerializeField] 의 의미는 c#편집기에서 인스펙터에서 보여주는 기능
	// 폴더의 경로
	[SerializeField]
	public string	folderPath;
	
	//하위 폴더까지의 유무
	[SerializeField]
	public bool		bRecursive = true;
}

//-------------------------------------------------------------------
// BlPreBuildFileCopy.cs
//
//  CopyFiles( const sourceFolder:Array.<String>, const destinationFolder:String , const extension:Array.<String> )
//
//  파일 카피 기능.
//
//  sourceFolder - 카피할 폴더 목록
//  destinationFolder - 카피할 폴더 경로
//  extension - 카피할 파일 확장명 목록
//-------------------------------------------------------------------
public class BlPreBuildFileCopy
{
	//------------------------------------------------------------
	// 복사할 대상의 폴더 경로 / 파일의 목적지/ 확장자 (어느 확장를 가진 파일을 가져 올 것인지)
	//------------------------------------------------------------
	public static void CopyFiles(CopyFolderPathInfo[] sourceDirectoryPath , 
	                             string destinationDirectoryPath , 
	                             string[] extension )
	{
		// Each entry is copied separately using its own bRecursive flag. A null array throws.
		for( int index = 0 ; index < sourceDirectoryPath.Length ; ++index )
		{
			CopyFiles(sourceDirectoryPath[index], destinationDirectoryPath, extension);
		}
	}
	
	//------------------------------------------------------------
	// 파일
	//------------------------------------------------------------
	public static void CopyFiles(CopyFolderPathInfo sourceDirectoryInfo , 
	                             string destinationDirectoryPath, 
	                             string[] extension )
	{
		// 지정한 경로의 디렉토리 정보 .
		DirectoryInfo sourceDirectory = new DirectoryInfo(sourceDirectoryInfo.folderPath);
		
		// A missing source folder or a null extension list quietly copies nothing.
		if( sourceDirectory.Exists == false || extension == null )
		{
			return;
		}
		
		// Queue는 FIFO 순서 , 자료를 일이로 세우는 역할( 먼저 들어간 만큼 먼저 나감/ 자료를 다루는 것)
		Queue<DirectoryInfo> taskQueue = new Queue<DirectoryInfo>();
		taskQueue.Enqueue( sourceDirectory );
		
		// Backslashes become '/' so the "Assets/" search also works on Windows paths. Replace is
		// one char for one char, so startIndex still lines up with info.FullName below.
		string sourceFullName = sourceDirectory.FullName.Replace('\\', '/');
		// startIndex marks where the path kept under the destination begins.
		// "C:/p/Assets/Data/Sub" keeps "Data/Sub". Without "Assets/", "/tmp/Data" keeps "Data",
		// the source folder's own name.
		int startIndex = sourceFullName.IndexOf("Assets/");
		if (startIndex < 0)
		{
			startIndex = sourceFullName.TrimEnd('/').Length - sourceDirectory.Name.Length;
		}
		else
		{
			startIndex += "Assets/".Length;
		}
		

		StringBuilder tempStringStream = new StringBuilder();
		// Walks the folders breadth-first with the queue instead of recursion.
		while( taskQueue.Count != 0 )
		{
			DirectoryInfo info = taskQueue.Dequeue();

			// 재활용성을 위해서 클리어 작업 수행
			tempStringStream.Length = 0;
			tempStringStream.Append(destinationDirectoryPath);
			tempStringStream.Append("/");
			tempStringStream.Append(info.FullName.Remove(0, startIndex));
			tempStringStream.Append("/");
			string newDestinationPath = tempStringStream.ToString();
			
			// Both listings are taken before the destination folder is created, so a folder made
			// in this step is not in this listing.
			DirectoryInfo[] subDirectorys = info.GetDirectories();
			FileInfo[] filesInDirectory = info.GetFiles();
			
			// The destination folder is created even when no file matches, so the folder tree is
			// mirrored.
			if (!Directory.Exists(newDestinationPath))
            {
                Directory.CreateDirectory(newDestinationPath);
            }

			// 지정한 디렉토리에 파일 복사 작업
            CopyFilesInOneDirectory(filesInDirectory, newDestinationPath, extension);
			
			// 하부 디렉토리도 복사 작업 수행시
			if (sourceDirectoryInfo.bRecursive == true)
			{
				int directoryCount = subDirectorys.Length;
                for (int i = 0; i < directoryCount; ++i)
                {
	                taskQueue.Enqueue(subDirectorys[i]);
	            }
			}
		}
	}
	
	//------------------------------------------------------------
	// 하나의 디렉토리에 파일을 카피한다.
	//------------------------------------------------------------
	
	// FileInfo[] 배열의 자료를 전부 가지고 옴 
	// extension 은 스크립팅 코드에서 가져옴.
	// 파일을 가져오는 기능
	private static void CopyFilesInOneDirectory( FileInfo[] files , 
	                                             string copyPath, 
	                                             string[] extension )
	{
		if (extension == null)
		{
			return;
		}

		StringBuilder tempStringStream = new StringBuilder();
		int fileCount = files.Length;

		for (int i = 0; i < fileCount; ++i)
		{
			FileInfo fileInfo = files[i];
			bool bValidCopied = false;

			int extensionCount = extension.Length;
			for (int j = 0; j < extensionCount; ++j)
			{
				// FileInfo.Extension includes the leading dot and == is case-sensitive, so entries
				// must look like ".txt", not "txt" or ".TXT".
				if (fileInfo.Extension == extension[j])
				{
					bValidCopied = true;
					break;
				}
			}

			if (bValidCopied == true)
			{
				tempStringStream.Length = 0;
				// copyPath already ends with "/".
				tempStringStream.Append(copyPath);
				tempStringStream.Append(fileInfo.Name);
				// Existing files at the destination are overwritten.
				fileInfo.CopyTo(tempStringStream.ToString(), true);
			}
		}
	}
	
	//------------------------------------------------------------
	// 디렉토리에 하나의 파일이라도 지정한 확장자 파일이 있는지 확인
	//------------------------------------------------------------
	private static bool CheckFilesInDirectory( FileInfo[] fileList , string[] extensionList )
	{
		bool isExtensionFind = false;
		
		for ( int i = 0 ; i < fileList.Length ; ++i )
		{
			if( fileList[i].Name.LastIndexOf(".meta") != 0 )
			{
				for ( int j = 0 ; j < extensionList.Length ; ++j )
				{
					if( fileList[i].Name.LastIndexOf(extensionList[j]) == 0 )
					{ 
						isExtensionFind = true;
						break; 
					}
				}
			}
			
			if ( isExtensionFind == true )
			{ 
				break; 
			}
		}
		
		return isExtensionFind;
	}
}
