/*
 * Holds the list of notice records, persists it as a versioned stream, and offers lookup,
 * creation, an image path per notice and pruning of expired notices. ReadFrom walks version steps
 * from 1 up to the stored version and runs the reader for each known step. Any stored version from
 * 1 upward reads the version 1 list, and the result is always true. popupList and salePopupList
 * are only in memory and are never written.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NoticeSaveData : BlMemoryStreamHandler, INoticeSaveDataInterface
{
	private const int latestVersion = 1;

	private int version;

	public List<NoticeSaveDataRecord> noticeList;

	/// <summary>
	/// Not part of WriteTo, so contents are lost between sessions.
	/// </summary>
	public List<string> popupList = new List<string>();

	public List<NoticeSaveDataRecord> salePopupList = new List<NoticeSaveDataRecord>();

	public void Initialize()
	{
		version = latestVersion;
		noticeList = new List<NoticeSaveDataRecord>();
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);
		destination.Write(noticeList);
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		Initialize();
		version = source.ReadInt();
		// Each step reads only the data that version added. Here only step 1 exists, so a stored
		// version 3 still reads just the list.
		for (int i = 1; i <= version; i++)
		{
			int num = i;
			if (num != 1)
			{
				continue;
			}
			Version1Read(source);
		}
		version = latestVersion;
		return true;
	}

	private void Version1Read(BlMemoryStream source)
	{
		noticeList = source.ReadBlMemoryStreamHandlerList<NoticeSaveDataRecord>();
	}

	/// <summary>
	/// After this, noticeList is null, so lookups, Add and WriteTo would throw until Initialize or
	/// ReadFrom runs again.
	/// </summary>
	public void Release()
	{
		noticeList.Clear();
		noticeList = null;
	}

	public bool CheckNotice(string noticeName)
	{
		if (FindItem(noticeName) == null)
		{
			return false;
		}
		return true;
	}

	public NoticeSaveDataRecord FindItem(string noticeName)
	{
		NoticeSaveDataRecord noticeSaveDataRecord = noticeList.Find(delegate(NoticeSaveDataRecord item)
		{
			// string.CompareTo compares using the current culture. The first matching record is
			// returned, or null if there is none.
			return item.noticeName.CompareTo(noticeName) == 0;
		});
		return noticeSaveDataRecord;
	}

	/// <summary>
	/// Duplicate names are not checked. Callers can use CheckNotice first.
	/// </summary>
	public NoticeSaveDataRecord Add(string noticeName)
	{
		NoticeSaveDataRecord noticeSaveDataRecord = new NoticeSaveDataRecord();
		noticeSaveDataRecord.Initialize();
		noticeSaveDataRecord.noticeName = noticeName;
		noticeList.Add(noticeSaveDataRecord);
		return noticeSaveDataRecord;
	}

	public string GetImageFilePath(string noticeName)
	{
		// Builds the image path under Unity's persistent data folder, named after the notice, for
		// example "<persistent>/summer.image".
		return string.Format("{0}/{1}.image", Application.persistentDataPath, noticeName);
	}

	public void ArrangeOldNotice()
	{
		DateTime currentTime = TZNetworkTime.currentTime;
		for (int i = 0; i < noticeList.Count; i++)
		{
			NoticeSaveDataRecord noticeSaveDataRecord = noticeList[i];
			// Drops notices whose end date is more than one day before network time. i-- re-checks
			// the element that shifts into the removed slot.
			if ((currentTime - noticeSaveDataRecord.endDate).TotalDays > 1.0)
			{
				noticeList.Remove(noticeSaveDataRecord);
				i--;
			}
		}
	}
}
