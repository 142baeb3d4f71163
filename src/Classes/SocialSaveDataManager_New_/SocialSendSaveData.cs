/*
 * Records which users were sent a gift and when, so that the same user can be sent one again only
 * after gettingGiftCooldown days, here 1. The block is serialized as a version int followed by the
 * record list. ReadFrom restores it, and OnResume removes expired entries. All times are compared
 * in UTC.
 */
using System.Collections.Generic;

public class SocialSendSaveData : BlMemoryStreamHandler, ISocialSaveDataInterface
{
	const int latestVersion = 1;
	int version;
    List<SocialSendSaveDataRecord> sendRecordList = new List<SocialSendSaveDataRecord>();
    const int gettingGiftCooldown = 1;
    
	public void Initialize()
	{
        version = latestVersion;	//버전호환을 위해서 사이즈 줄이지 말것..
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);
        destination.Write<SocialSendSaveDataRecord>(sendRecordList);
	}
		
	public bool ReadFrom(BlMemoryStream source)
	{
		Initialize();
		version = source.ReadInt();
		
		// The loop stops at whichever is smaller, the stored version or latestVersion; with a
		// stored version of 1 it runs Version1Read exactly once.
		for (int i=1; i <= version && i <= latestVersion; ++i)
		{
			switch (i) {
			case 1: Version1Read(source); break;
			}
		}
		
		version = latestVersion;	//세이브할때는 버전은 최신버전으로
		return true;
	}
	
	void Version1Read(BlMemoryStream source)
	{
		sendRecordList = source.ReadBlMemoryStreamHandlerList<SocialSendSaveDataRecord>();
    }

	public void OnSuspend()
	{
	}

	public void OnResume()
	{
        // After RemoveAt, i is decremented so the element that shifts into slot i is still
        // checked. For example, a record sent 1.5 days ago has TotalDays 1.5, which is greater
        // than 1, so it is removed.
        for (int i = 0; i < sendRecordList.Count; ++i)
		{
            if ((System.DateTime.UtcNow - sendRecordList[i].sentDate).TotalDays > gettingGiftCooldown)
			{
                sendRecordList.RemoveAt(i);
                --i;
			}
		}
	}
				
    public void AddRecord(SocialSendSaveDataRecord item)
    {
		// The item is ignored while the same user has a record still inside the cooldown. An
		// expired record for that user is removed by the check, so the new item takes its place.
		if (IsRecordedUserExist(item.userId) == false)
		{
			sendRecordList.Add(item);
		}
	}
			
	public bool IsRecordedUserExist(string userId)
	{
		bool isRecorded = false;
		
		SocialSendSaveDataRecord r = sendRecordList.Find((SocialSendSaveDataRecord node) =>
        {
            // userId must not be null, or calling CompareTo on it throws.
            if (userId.CompareTo(node.userId) == 0)
                return true;
            return false;
        }
        );

        if (r != null)
        {
            // At exactly 1 day, the record counts as not recorded here because 1 < 1 is false, yet
            // OnResume keeps it because 1 > 1 is false.
            if ((System.DateTime.UtcNow - r.sentDate).TotalDays < gettingGiftCooldown)
            {
                isRecorded = true;
            }
            else
            {
                sendRecordList.Remove(r);
            }
        }

        return isRecorded;
	}

    public void ClearAllSendRecord()
    {
        sendRecordList.Clear();        
	}
}
