/*
 * A singleton component that, in Awake, loads NoticeSaveData.dat from persistent storage, or
 * creates and saves an empty one if the file is absent. The file starts with the manager's own
 * version int, followed by NoticeSaveData's own versioned stream. FileLoad reads both in that
 * order.
 */
using UnityEngine;

public class NoticeSaveDataManager : BlSingleton<NoticeSaveDataManager>
{
	private int version;

	public NoticeSaveData noticeData = new NoticeSaveData();

	private int latestVersion()
	{
		return 1;
	}

	private void Awake()
	{
		// Awake runs before any other method here, so noticeData is ready by the time other code
		// reads it.
		if (!FileExists())
		{
			FileInitialize();
		}
		else
		{
			FileLoad();
		}
	}

	public void EmptyFunction()
	{
	}

	public string FileName()
	{
		return "NoticeSaveData.dat";
	}

	public string FilePath()
	{
		string text = BlFileManager.PersistentDataPath();
		text += "/";
		text += FileName();
		return text;
	}

	public bool FileExists()
	{
		return BlFileManager.Exists(FilePath());
	}

	public void FileRemove()
	{
		if (FileExists())
		{
			BlFileManager.Remove(FilePath());
		}
	}

	public void FileSave()
	{
		// Deletes the old file before writing the new one.
		if (FileExists())
		{
			FileRemove();
		}
		BlMemoryStream blMemoryStream = new BlMemoryStream();
		// The outer version is written before noticeData writes its own version, so the file holds
		// two version ints.
		blMemoryStream.Write(version);
		noticeData.WriteTo(blMemoryStream);
		BlFileManager.Write(FilePath(), blMemoryStream);
	}

	public void FileLoad()
	{
		BlMemoryStream blMemoryStream = BlFileManager.LoadAsMemoryStream(FilePath());
		version = blMemoryStream.ReadInt();
		// Step 1 hands the rest of the stream to NoticeSaveData.ReadFrom. Higher stored versions
		// still run only that step.
		for (int i = 1; i <= version; i++)
		{
			int num = i;
			if (num != 1)
			{
				continue;
			}
			Version1Read(blMemoryStream);
		}
		version = latestVersion();
	}

	public void FileInitialize()
	{
		version = latestVersion();
		noticeData.Initialize();
		FileSave();
	}

	public void Release()
	{
		noticeData.Release();
		// Releases the data first. Afterwards noticeList is null and the singleton component is
		// destroyed.
		Object.Destroy(BlSingleton<NoticeSaveDataManager>.Instance);
	}

	private void Version1Read(BlMemoryStream memoryStream)
	{
		noticeData.ReadFrom(memoryStream);
	}
}
