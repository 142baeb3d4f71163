/*
 * Keeps one player's social gift records, received and sent, on disk as a single AES-256-encrypted
 * file. The file is loaded or created when the component wakes, and saved again when the app
 * pauses or quits. Both the file name and the encryption key come from the logged-in Facebook user
 * id, so each account gets its own file. The plain payload is a version int, then the receive
 * block, then the send block, and FileLoad reads them back in that same order. Saving and loading
 * return without touching disk while no user is logged in.
 */
using UnityEngine;

public class SocialSaveDataManager : BlSingleton<SocialSaveDataManager>
{
	public SocialReceiveSaveData socialReceiveData = new SocialReceiveSaveData();
	public SocialSendSaveData socialSendData = new SocialSendSaveData();

	int version;

	public SocialSaveDataManager(){}

	int latestVersion()
	{
		return 1;
	}
				
	/// <summary>
	/// This key comes from the same user id that FileName uses, so a file is always decrypted with
	/// the key of the account that named it.
	/// </summary>
	public string EncryptionKey()
	{
        return BlSingleton<TZFacebookManager>.Instance.GetUserId();
    }

	/// <summary>
	/// When not logged in, the error is only logged and Awake carries on, but FileSave and FileLoad
	/// below then return without reading or writing.
	/// </summary>
	void Awake()
	{
		if (BlSingleton<TZFacebookManager>.Instance.IsLoggedIn() == false)
			Debug.LogError("Facebook not loggined!!");

		if (FileExists() == false)
		{            
			FileInitialize();
			FileSave();
		}
		else
		{
			FileLoad();
		}
	}

#region FILE_RELATED
	public string FileName()
	{
		string fileName = "_SocialSaveData";
		// The user id is put in front of the base name, so a user id of 123 gives
		// 123_SocialSaveData.dat.
		fileName = fileName.Insert(0, BlSingleton<TZFacebookManager>.Instance.GetUserId());
		return fileName + ".dat";
	}
	
	public string FilePath()
	{
		string filePath = BlFileManager.PersistentDataPath();
		filePath += "/";
		filePath += FileName();
		return filePath;
	}
	
	public bool FileExists()
	{
		return BlFileManager.Exists(this.FilePath());
	}
	
	public void FileRemove()
	{
		if (this.FileExists())
		{
			BlFileManager.Remove(this.FilePath());
		}
	}
	#endregion
	
	public void FileSave()
	{		
		if (BlSingleton<TZFacebookManager>.Instance.IsLoggedIn() == false)
			return;

		if (FileExists())
		{
			FileRemove();
		}
			
		BlMemoryStream saveStream = new BlMemoryStream();
			
		#region ENCRYPTION_MEMORY_GENERATE
		BlMemoryStream savingMemoryStream = new BlMemoryStream();
		savingMemoryStream.Write(version);
		socialReceiveData.WriteTo(savingMemoryStream);
		socialSendData.WriteTo(savingMemoryStream);
		
		// The position is reset to the start so that ReadBytes reads back the bytes just written,
		// which are then encrypted.
		savingMemoryStream.Position = 0;
		saveStream.Write(BlEncryptionAES.Encrypt256(savingMemoryStream.ReadBytes(), EncryptionKey()));
		#endregion
				
		BlFileManager.Write(FilePath(), saveStream);
	}
	
	public void FileLoad()
	{
		if (BlSingleton<TZFacebookManager>.Instance.IsLoggedIn() == false)
			return;

		BlMemoryStream loadStream = BlFileManager.LoadAsMemoryStream(FilePath());
			
		#region DECRYPTION_MEMORY_GENERATE
		BlMemoryStream savedMemoryStream = new BlMemoryStream();
		byte[] decryptedByteArray = BlEncryptionAES.Decrypt256(loadStream.ReadBytes(), EncryptionKey());

		if (decryptedByteArray == null)	//쓰레기 파일 데이터
			return;

		savedMemoryStream.Write(decryptedByteArray);
			
		savedMemoryStream.Position = 0;
		loadStream = savedMemoryStream;
		#endregion
				
		// Both blocks are reset to defaults before reading, so any part a stored version does not
		// contain keeps its default value.
		FileInitialize();
		version = loadStream.ReadInt();

		// Each version from 1 up to the stored one runs its reader in order, and a number with no
		// case is skipped. Afterwards version is set to the latest, so the next save writes the
		// current layout.
		for (int v=1; v <= version; ++v)
		{
			switch (v) {
			case 1: Version1Read(loadStream); break;
			}
		}
		
		version = latestVersion();
	}
		
	void Version1Read(BlMemoryStream memoryStream)
	{
		socialReceiveData.ReadFrom(memoryStream);
		socialSendData.ReadFrom(memoryStream);
	}

	public void FileInitialize()
	{
		version = latestVersion();
		socialReceiveData.Initialize();
		socialSendData.Initialize();
	}
	
	/// <summary>
	/// Pausing, when pauseStatus is true, suspends both blocks and then saves. Resuming only calls
	/// OnResume, which for the send block removes records older than the cooldown.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			OnSuspend();
			FileSave();
		}
		else
		{
			OnResume();
		}
	}

	void OnApplicationQuit()
	{
		OnSuspend();
		FileSave();
	}
			
	public void OnResume()
	{
		socialReceiveData.OnResume();
		socialSendData.OnResume();
	}
	
	public void OnSuspend()
	{		
		socialReceiveData.OnSuspend();
		socialSendData.OnSuspend();
	}
}
