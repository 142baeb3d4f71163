/*
 * Holds one free-ticket record, an identifier and a count, and moves it between a versioned binary
 * stream and Parse. WriteTo emits version, identifier and count, and ReadFrom reads them back in
 * that order. The static helpers store a whole array on a Parse object as two parallel int lists
 * plus a version key, and copy those keys between Parse objects. ReadArrayToParse turns the lists
 * back into a stream holding a record count followed by one version-identifier-count triple per
 * record, the same per-record layout WriteTo writes. The per-instance Parse, suspend and resume
 * methods have empty bodies.
 */
using System.Collections;
using Parse;
using System.Collections.Generic;

public class GameSaveDataGNBItemShopFreeTicketRecord : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
	/// <summary>
	/// Version written by WriteTo and stamped back after every ReadFrom; a stored value above it
	/// makes ReadFrom report failure.
	/// </summary>
	private const int latestVersion = 1;
	private int version;

	public int identifier;
	public int count;

	public GameSaveDataGNBItemShopFreeTicketRecord()
	{
		
	}

	// override
	public void Initialize()
	{
		version	= latestVersion;

		identifier	= 0;
		count	= 0;
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);

		destination.Write(identifier);
		destination.Write(count);

	}

	public bool ReadFrom(BlMemoryStream source)
	{
		bool _result = true;

		// Resets the fields first, so a version with no matching case, such as 0 or 2, leaves
		// identifier and count at 0 instead of stale values.
		Initialize();

		version = source.ReadInt();

		// version 고려는 handler를 상속받은 쪽에서 버전 변경점에 따른 데이터 보정 처리 부분에 대해 결정함.
		if (version > latestVersion)		// version은 외부에서 serialize하는 쪽에서 기재해서 보낸다.
		{
			// error
			_result	= false;
		}

		// Read는 이 switch문이 필요하다는 생각.
		switch (version)
		{
		case 1:		// latest
		{
			identifier	= source.ReadInt();
			count	= source.ReadInt();
		}
		break;
		}
		// Restamped to the latest version so the next WriteTo emits the current layout even after
		// reading an older or unknown one.
		version = latestVersion;		// version 보정처리로 바꿔준다.

		return _result;
	}
		
	// Interface	
	public void OnSuspend()
	{

	}

	public void OnResume()
	{

	}

	public void WriteToParse(Parse.ParseObject parseObject)
	{
	}

	public void ReadFromParse(Parse.ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
	{
	}

	public void BackUpToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination)
	{
	}

	public static void WriteArrayToParse(GameSaveDataGNBItemShopFreeTicketRecord[] array, Parse.ParseObject parseObject)
	{
		List<int> idList		= new List<int>();
		List<int> countList	= new List<int>();

		parseObject["freeTicketDataVersion"]	= latestVersion;

		for (int index = 0; index < array.Length; ++index)
		{
			idList.Add(array[index].identifier);
			countList.Add(array[index].count);
		}

		GameSaveDataHelper.SetParseDataArray<int>(parseObject, "freeTicketID", idList.ToArray());
		GameSaveDataHelper.SetParseDataArray<int>(parseObject, "freeTicketCount", countList.ToArray());
	}

	public static void ReadArrayToParse(GameSaveDataGNBItemShopFreeTicketRecord[] array, Parse.ParseObject parseObject, BlMemoryStream memoryStream)
	{
		// Falls back to latestVersion when the key is absent; this value is repeated before each
		// record below because ReadFrom reads a version per record.
		int cachedVersion			= GameSaveDataHelper.GetParseData<int>(parseObject, "freeTicketDataVersion", latestVersion);

		IList<int> idList			= GameSaveDataHelper.GetParseData<IList<int>>(parseObject, "freeTicketID", null);
		IList<int> countList			= GameSaveDataHelper.GetParseData<IList<int>>(parseObject, "freeTicketCount", null);

		if (idList == null)
		{
			memoryStream.Write(0);		// NOTE: 데이터가 없는 경우, 갯수를 0으로 만들어 던져줘야만 한다.
			return;
		}

		memoryStream.Write(idList.Count);
		for (int num = 0; num < idList.Count; ++num)
		{
			memoryStream.Write(cachedVersion);

			// idList alone sets the record count; countList is read at the same index with 0
			// passed as the fallback value.
			memoryStream.Write(GameSaveDataHelper.GetData<int>(num, idList, 0));
			memoryStream.Write(GameSaveDataHelper.GetData<int>(num, countList, 0));
		}
	}

	public static void BackUpArrayToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination)
	{
		GameSaveDataHelper.SetParseData<int>(source, destination, "freeTicketDataVersion");

		GameSaveDataHelper.SetParseData<IList<int>>(source, destination, "freeTicketID");
		GameSaveDataHelper.SetParseData<IList<int>>(source, destination, "freeTicketCount");
	}
}
