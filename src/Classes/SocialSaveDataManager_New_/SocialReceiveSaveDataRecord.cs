/// <summary>
/// Holds one received social request and saves it to a BlMemoryStream in a versioned layout.
/// WriteTo writes the version int, then the version 1 fields, then userLastName as the version 2
/// field. ReadFrom replays that order, running Version1Read and Version2Read for each version up to
/// both the stored version and latestVersion. ReadFrom never calls Initialize, so a field an older
/// record lacks keeps its previous value, and it returns true in every case.
/// </summary>
public class SocialReceiveSaveDataRecord : BlMemoryStreamHandler, ISocialSaveDataInterface
{	
	const int latestVersion = 2;
	int version;	
	public SocialReceiveSaveDataRecord() {}
	
	public string userId;
	public string userFirstName;
	public string userLastName;
	public System.DateTime sentDate;
	public string requestId;
	public bool bReturned;
	
	public void Initialize()
	{
		version = latestVersion;	//버전호환을 위해서 사이즈 줄이지 말것..
		userId = string.Empty;
		userFirstName = string.Empty;
		sentDate = System.DateTime.UtcNow;
		requestId = string.Empty;
		bReturned = false;
		userLastName = string.Empty;
	}

	public void WriteTo(BlMemoryStream destination)
	{		
		destination.Write(version);
		destination.Write(userId);
		destination.Write(userFirstName);
		destination.Write(sentDate.ToBinary());			
		destination.Write(requestId);
		destination.Write(bReturned);
		destination.Write(userLastName);
	}
		
	public bool ReadFrom(BlMemoryStream source)
	{
		version = source.ReadInt();
		
		// A stored version of 1 skips userLastName; a stored version of 0 or less reads no fields
		// at all.
		for (int i=1; i <= version && i <= latestVersion; ++i)
		{
			switch (i) {
                case 1: Version1Read(source); break;
                case 2: Version2Read(source); break;
			}
		}

		version = latestVersion;	//세이브할때는 버전은 최신버전으로
		return true;
	}
	
	void Version2Read(BlMemoryStream source)
	{
		userLastName = source.ReadString();
	}

    void Version1Read(BlMemoryStream source)
	{
		userId = source.ReadString();
		userFirstName = source.ReadString();
		sentDate = System.DateTime.FromBinary(source.ReadInt64());
		requestId = source.ReadString();
		bReturned = source.ReadBool();	
	}

	public void OnSuspend(){}

	public void OnResume(){}
}
