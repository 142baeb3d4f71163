/*
 * Tracks received social gifts and enforces a per-sender cooldown. receivedGiftList holds pending
 * gifts, unique by requestId. receivedRecordList holds sender history by userId. AddRecord accepts
 * a gift only if its requestId is new and the sender has not sent one within the cooldown, then
 * adds the same object to both lists. RemoveRecord takes a gift off the pending list only, so the
 * sender's cooldown entry stays. OnResume prunes history entries older than the cooldown. Both
 * lists are persisted.
 */
using System;
using System.Collections.Generic;

public class SocialReceiveSaveData : BlMemoryStreamHandler, ISocialSaveDataInterface
{
	private const int latestVersion = 1;

	private int version;

	/// <summary>
	/// Initialized at construction, and replaced by Version1Read when loading.
	/// </summary>
	public List<SocialReceiveSaveDataRecord> receivedGiftList = new List<SocialReceiveSaveDataRecord>();

	private List<SocialReceiveSaveDataRecord> receivedRecordList = new List<SocialReceiveSaveDataRecord>();

	/// <summary>
	/// The cooldown in days, compared against the TotalDays elapsed since a record's sentDate.
	/// </summary>
	private int gettingGiftCooldown = 1;

	public void Initialize()
	{
		// Only the version is reset, so the lists keep their contents until Version1Read replaces
		// them.
		version = latestVersion;
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);
		destination.Write(receivedGiftList);
		destination.Write(receivedRecordList);
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		Initialize();
		version = source.ReadInt();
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
		receivedGiftList = source.ReadBlMemoryStreamHandlerList<SocialReceiveSaveDataRecord>();
		receivedRecordList = source.ReadBlMemoryStreamHandlerList<SocialReceiveSaveDataRecord>();
	}

	public void OnSuspend()
	{
	}

	public void OnResume()
	{
		for (int i = 0; i < receivedRecordList.Count; i++)
		{
			SocialReceiveSaveDataRecord socialReceiveSaveDataRecord = receivedRecordList[i];
			// Entries are removed only when older than 1 day. An entry exactly 1.0 day old stays
			// here, while AddRecord already treats it as expired, because it is not under 1.
			if ((DateTime.UtcNow - socialReceiveSaveDataRecord.sentDate).TotalDays > (double)gettingGiftCooldown)
			{
				// RemoveAt plus i-- makes the loop re-check the element that shifts into slot i.
				receivedRecordList.RemoveAt(i);
				i--;
			}
		}
	}

	public SocialReceiveSaveDataRecord GetFirstRecord()
	{
		return receivedGiftList.FirstItem();
	}

	public bool AddRecord(SocialReceiveSaveDataRecord item)
	{
		// Checks for a pending gift with the same requestId, which rejects duplicates.
		SocialReceiveSaveDataRecord socialReceiveSaveDataRecord = receivedGiftList.Find(delegate(SocialReceiveSaveDataRecord node)
		{
			if (item.requestId.CompareTo(node.requestId) == 0)
			{
				return true;
			}
			return false;
		});
		bool flag = false;
		// Finds the first history entry from the same sender.
		SocialReceiveSaveDataRecord socialReceiveSaveDataRecord2 = receivedRecordList.Find(delegate(SocialReceiveSaveDataRecord node)
		{
			if (item.userId.CompareTo(node.userId) == 0)
			{
				return true;
			}
			return false;
		});
		if (socialReceiveSaveDataRecord2 != null)
		{
			// A gift sent 0.5 days ago blocks the new gift. One sent 1.5 days ago is dropped, and
			// the new gift may be accepted.
			if ((DateTime.UtcNow - socialReceiveSaveDataRecord2.sentDate).TotalDays < (double)gettingGiftCooldown)
			{
				flag = true;
			}
			else
			{
				receivedRecordList.Remove(socialReceiveSaveDataRecord2);
			}
		}
		if (socialReceiveSaveDataRecord == null && !flag)
		{
			// The same instance goes into both lists, so later changes to it show in both.
			receivedGiftList.Add(item);
			receivedRecordList.Add(item);
			return true;
		}
		return false;
	}

	public void RemoveRecord(string requestId)
	{
		SocialReceiveSaveDataRecord socialReceiveSaveDataRecord = receivedGiftList.Find(delegate(SocialReceiveSaveDataRecord node)
		{
			// Culture-aware comparison. Only the first match is removed.
			if (requestId.CompareTo(node.requestId) == 0)
			{
				return true;
			}
			return false;
		});
		if (socialReceiveSaveDataRecord != null)
		{
			receivedGiftList.Remove(socialReceiveSaveDataRecord);
		}
	}

	public int ListCount()
	{
		return receivedGiftList.Count;
	}

	public SocialReceiveSaveDataRecord Get(int index)
	{
		// An index at or past Count returns null instead of throwing.
		if (index >= receivedGiftList.Count)
		{
			return null;
		}
		return receivedGiftList[index];
	}

	public void ClearAllReceiveRecord()
	{
		// Clears all sender history, so the next AddRecord is not blocked by the cooldown.
		receivedRecordList.Clear();
	}

	public SocialReceiveSaveDataRecord Get(string userId)
	{
		// Returns the first pending gift from this sender, or null if there is none.
		return receivedGiftList.Find(delegate(SocialReceiveSaveDataRecord node)
		{
			if (userId.CompareTo(node.userId) == 0)
			{
				return true;
			}
			return false;
		});
	}
}
