/// <summary>
/// One gift-send entry: the recipient's userId and the UTC time the gift was sent. It is written as
/// a version int, then the string, then the date as the 64-bit value from ToBinary. ReadFrom reads
/// these back in the same order and rebuilds the date with FromBinary. Afterwards version is reset
/// to latest for the next write.
/// </summary>
public class SocialSendSaveDataRecord : BlMemoryStreamHandler, ISocialSaveDataInterface
{	
	const int latestVersion = 1;
	public string userId;
	public System.DateTime sentDate;

    private int version = latestVersion;
#region INITIALIZED_METHOD__GLOBAL
    public SocialSendSaveDataRecord() { }
#endregion

	public void Initialize()
	{
		version = latestVersion;
		userId = string.Empty;
		sentDate = System.DateTime.UtcNow;
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);
		destination.Write(userId);
		destination.Write(sentDate.ToBinary());
	}
	
	public bool ReadFrom(BlMemoryStream source)
	{
		
		version = source.ReadInt();
		
		for (int i = 1; i <= version && i <= latestVersion; ++i)
		{
			switch (i)
			{
                case 1: Version1Read(source); break;
            }
		}
		
		version = latestVersion;	//세이브할때는 버전은 최신버전으로
		return true;
	}

	void Version1Read(BlMemoryStream source)
	{
		userId = source.ReadString();
		sentDate = System.DateTime.FromBinary(source.ReadInt64());
	}

	public void OnSuspend(){}

	public void OnResume(){}
}
