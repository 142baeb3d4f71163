/*
 * Holds free item-shop tickets as a list of records keyed by item type identifier, plus a running
 * total and a flag for the one-time starter gift. Add, UsedTicket and Remove keep totalTicketCount
 * equal to the sum of the record counts, and loading version 2 or 3 recomputes it from the
 * records. For Parse, ReadFromParse only appends fields to the stream it is given; the owning item
 * shop block then runs ReadFrom over that stream.
 */
using UnityEngine;
using System.Collections.Generic;
using Parse;

public class GameSaveDataGNBItemShopFreeTicket : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
	private const int latestVersion = 3;
	private int version;

	// members
	private List<GameSaveDataGNBItemShopFreeTicketRecord> itemRecordList;
	/// <summary>
	/// Set once the starter gift has been given, so the gift is not granted again even after every
	/// ticket is spent.
	/// </summary>
	private bool bGetFirstFreeTicket;
	
	// properties
	public int totalTicketCount { get; private set; }

	public GameSaveDataGNBItemShopFreeTicket()
	{
	}

	// override
	public void Initialize()
	{
		version		= latestVersion;
		itemRecordList	= new List<GameSaveDataGNBItemShopFreeTicketRecord>();
		totalTicketCount	= 0;
		bGetFirstFreeTicket	= false;
	}

	public void AwakenInitialize()
	{
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);
		destination.Write<GameSaveDataGNBItemShopFreeTicketRecord>(itemRecordList);
		destination.Write(totalTicketCount);
		destination.Write(bGetFirstFreeTicket);
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		bool _result = true;

		Initialize();

		version = source.ReadInt();

		// version 고려는 handler를 상속받은 쪽에서 버전 변경점에 따른 데이터 보정 처리 부분에 대해 결정함.
		// Read는 이 switch문이 필요하다는 생각.
		switch (version)
		{
		case 1:		// 특정 버전으로 업데이트 시 delete record작업을 해주는 대신 서비스하므로 read version을 고려할 필요가 없음.
		{
			itemRecordList	= source.ReadBlMemoryStreamHandlerList<GameSaveDataGNBItemShopFreeTicketRecord>(out _result);
		}
		break;

		case 2:
		{
			itemRecordList		= source.ReadBlMemoryStreamHandlerList<GameSaveDataGNBItemShopFreeTicketRecord>(out _result);
			// The saved total is read only to advance the stream, then rebuilt from the record
			// counts so that it cannot disagree with them. Example: records with counts 2 and 3
			// give a total of 5 whatever was stored.
			totalTicketCount	= source.ReadInt();
			totalTicketCount	= 0;
			int _size			= itemRecordList.Count;

			for (int num = 0; num < _size; ++num)
			{
				totalTicketCount += itemRecordList[num].count;
			}
		}
		break;

		case 3:
		{
			itemRecordList		= source.ReadBlMemoryStreamHandlerList<GameSaveDataGNBItemShopFreeTicketRecord>(out _result);
			totalTicketCount	= source.ReadInt();
			totalTicketCount	= 0;
			int _size			= itemRecordList.Count;

			for (int num = 0; num < _size; ++num)
			{
				totalTicketCount += itemRecordList[num].count;
			}

			bGetFirstFreeTicket	= source.ReadBool();
		}
		break;
		}

		if (version > latestVersion)
		{
			// error
			_result	= false;
		}

		version = latestVersion;		// version 보정처리로 바꿔준다.

		return _result;
	}

	public void Add(int itemTypeIdentifier, int count)
	{
		// Reuses the record for this identifier or appends a new one starting from Initialize's
		// values, so adding through here keeps at most one record per identifier.
		GameSaveDataGNBItemShopFreeTicketRecord record	= Get(itemTypeIdentifier);
		if (record == null)
		{
			record			= new GameSaveDataGNBItemShopFreeTicketRecord();
			record.Initialize();

			record.identifier	= itemTypeIdentifier;
			itemRecordList.Add(record);
		}

		record.count	+= count;
		totalTicketCount	+= count;

		// 옵저버에게 통지.
		BlSingleton<TZSynchronizeManager>.Instance.Synchronize();
	}

	private GameSaveDataGNBItemShopFreeTicketRecord Get(int itemTypeIdentifier)
	{
		// Linear search that returns the first record with a matching identifier, or null.
		int _size	= itemRecordList.Count;
		for (int _index = 0; _index < _size; ++_index)
		{
			if (itemRecordList[_index].identifier == itemTypeIdentifier)
				return itemRecordList[_index];
		}

		return null;
	}

	public int GetTicketCount(int itemTypeIdentifier)
	{
		GameSaveDataGNBItemShopFreeTicketRecord cachedTicketRecord = Get(itemTypeIdentifier);
		if (cachedTicketRecord != null)
		{
			return cachedTicketRecord.count;
		}

		return 0;
	}

	public int GetTicketCount()
	{
		return totalTicketCount;
	}

	public void UsedTicket(int itemTypeIdentifier)
	{
		GameSaveDataGNBItemShopFreeTicketRecord cachedTicketRecord = Get(itemTypeIdentifier);
		if (cachedTicketRecord != null)
		{
			// Example: a record at 1 with a total of 3 drops to 0 and 2. Remove then finds count
			// 0, subtracts nothing more and drops the record. An identifier with no record is
			// ignored.
			cachedTicketRecord.count--;
			totalTicketCount--;

			// remove
			if (cachedTicketRecord.count <= 0)
			{
				Remove(cachedTicketRecord);
			}
		}
	}

	public void Remove(int itemTypeIdentifier)
	{
		Remove(Get(itemTypeIdentifier));
	}

	public void Remove(GameSaveDataGNBItemShopFreeTicketRecord record)
	{
		if (record != null)
		{
			// Only a positive remaining count is subtracted, so a record already drained by
			// UsedTicket does not lower the total twice.
			if (record.count > 0)
			{
				totalTicketCount -= record.count;
			}

			itemRecordList.Remove(record);
		}
	}

	public bool CheckTicket()
	{
		bool _lever = false;
		if (itemRecordList.Count > 0)
		{
			_lever = true;
		}
		return _lever;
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
		GameSaveDataHelper.SetParseData<int>(parseObject, "freeTicketVersion", latestVersion);
		GameSaveDataGNBItemShopFreeTicketRecord.WriteArrayToParse(itemRecordList.ToArray(), parseObject);
		GameSaveDataHelper.SetParseData<int>(parseObject, "totalTicketCount", totalTicketCount);
		GameSaveDataHelper.SetParseData<bool>(parseObject, "IsGottenGiftTicket", bGetFirstFreeTicket);
	}

	public void ReadFromParse(Parse.ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
	{
		BlMemoryStream memorystream = memoryStreamFromOtherClass;
		if (memoryStreamFromOtherClass == null)
		{
			memorystream = new BlMemoryStream();
		}

		memorystream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "freeTicketVersion", latestVersion));
		// Writes in WriteTo's order: the version, the records, the total and the flag. It leaves
		// the rewind and the ReadFrom to the owning item shop block, which shares this stream.
		GameSaveDataGNBItemShopFreeTicketRecord.ReadArrayToParse(itemRecordList.ToArray(), parseObject, memorystream);
		memorystream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "totalTicketCount", totalTicketCount));
		memorystream.Write(GameSaveDataHelper.GetParseData<bool>(parseObject, "IsGottenGiftTicket", bGetFirstFreeTicket));
	}

	public void BackUpToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination)
	{
		GameSaveDataHelper.SetParseData<int>(source, destination, "freeTicketVersion");
		GameSaveDataGNBItemShopFreeTicketRecord.BackUpArrayToAnotherParse(source, destination);
		GameSaveDataHelper.SetParseData<int>(source, destination, "totalTicketCount");
		GameSaveDataHelper.SetParseData<bool>(source, destination, "IsGottenGiftTicket");
	}

	// method
	public void GetFirstFreeTicketGift()
	{
		// Grants one ticket to each of six identifiers, raising the total by 6 and calling
		// Synchronize once per Add. It runs only when no records exist and the gift was never
		// given.
		if( (itemRecordList.Count == 0 )&&(bGetFirstFreeTicket == false ))
		{
			Add(7, 1);
			Add(8, 1);
			Add(2, 1);
			Add(3, 1);
			Add(9, 1);
			Add(10, 1);

			bGetFirstFreeTicket	= true;
		}
	}
}
