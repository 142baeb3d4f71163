/*
 * Aggregates the item shop save state: an ad-banner flag, a using-item block, the free-ticket
 * block and a six-entry purchase list. Writes delegate to the child blocks in a fixed order. Each
 * newer binary version appends to the older layout, so ReadFrom_Ver3 calls Ver2, which calls Ver1.
 * ReadFromParse lets the children append their fields to the same stream before a single ReadFrom
 * parses everything.
 */
using System.Collections;
using Parse;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameSaveDataGNBItemShop : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
	private const int latestVersion = 3;
	private int version;

	public bool adBannerBlocked;

	// new created GNB item shop info
	public GameSaveDataGNBItemShopUsingItem usingItem				= new GameSaveDataGNBItemShopUsingItem();
	/// <summary>
	/// Both child blocks are created at declaration, so Initialize can reset them in place.
	/// </summary>
	public GameSaveDataGNBItemShopFreeTicket freeTicket			= new GameSaveDataGNBItemShopFreeTicket();

	public int[] purchaseList;

	public GameSaveDataGNBItemShop()
	{
	}

	// override
	public void Initialize()
	{
		version = latestVersion;
		adBannerBlocked = false;

		usingItem.Initialize();
		freeTicket.Initialize();

		// All six purchase entries start at 0.
		purchaseList	= new int[6];
	}

	public void AwakenInitialize()
	{
		usingItem.AwakenInitialize();
		freeTicket.AwakenInitialize();
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);

		destination.Write(adBannerBlocked);
		usingItem.WriteTo(destination);
		freeTicket.WriteTo(destination);

		destination.Write(purchaseList);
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
		// Version 1 saves hold only the banner flag, so the child blocks and the purchase list
		// keep their Initialize defaults.
		case 1:
		{
			ReadFrom_Ver1(source);
		}
		break;

		case 2:
		{
			if (ReadFrom_Ver2(source) == false)
			{
				_result	= false;
			}
		}
		break;

		case 3:		// latest
		{
			if (ReadFrom_Ver3(source) == false)
			{
				_result	= false;
			}
		}
		break;
		}

		// A version above 3 matches no case, so only the version was read and the defaults remain.
		if (version > latestVersion)
		{
			// error
			_result					= false;
		}

		version = latestVersion;		// version 보정처리로 바꿔준다.

		return _result;
	}

	/// <summary>
	/// The layout by version is: 1 is the banner flag; 2 adds the using-item and free-ticket
	/// blocks; 3 adds the purchase list. The result reflects only the child block reads.
	/// </summary>
	public bool ReadFrom_Ver3(BlMemoryStream source)
	{
		bool _result				= true;
		_result = ReadFrom_Ver2(source);
		purchaseList	= source.ReadIntArray();

		return _result;
	}

	public bool ReadFrom_Ver2(BlMemoryStream source)
	{
		bool _result				= true;
		ReadFrom_Ver1(source);

		if (usingItem.ReadFrom(source) == false)
		{
			_result					= false;
		}

		if (freeTicket.ReadFrom(source) == false)
		{
			_result					= false;
		}

		return _result;
	}

	public bool ReadFrom_Ver1(BlMemoryStream source)
	{
		adBannerBlocked = source.ReadBool();

		return true;
	}

	// Interface
	public void OnSuspend()
	{
		// Suspend and resume are passed through to both child blocks.
		usingItem.OnSuspend();
		freeTicket.OnSuspend();
	}

	public void OnResume()
	{
		usingItem.OnResume();
		freeTicket.OnResume();
	}

	public void WriteToParse(Parse.ParseObject parseObject)
	{
		GameSaveDataHelper.SetParseData<int>(parseObject, "itemShopVersion", latestVersion);

		GameSaveDataHelper.SetParseData<bool>(parseObject, "noBannerAds", adBannerBlocked);
		usingItem.WriteToParse(parseObject);
		freeTicket.WriteToParse(parseObject);

		GameSaveDataHelper.SetParseDataArray<int>(parseObject, "purchaseList", purchaseList);
	}

	public void ReadFromParse(Parse.ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
	{
		BlMemoryStream memorystream = memoryStreamFromOtherClass;
		if (memoryStreamFromOtherClass == null)
		{
			memorystream = new BlMemoryStream();
		}

		memorystream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "itemShopVersion", latestVersion));

		memorystream.Write(GameSaveDataHelper.GetParseData<bool>(parseObject, "noBannerAds", adBannerBlocked));
		// The children append their Parse fields to this same stream, between the banner flag and
		// the purchase list, matching WriteTo's order.
		usingItem.ReadFromParse(parseObject, memorystream);
		freeTicket.ReadFromParse(parseObject, memorystream);

		memorystream.Write(GameSaveDataHelper.GetParseData<IList<int>>(parseObject, "purchaseList", purchaseList.ToList()));

		// 메모리 스트림을 초기화 하므로, 이를 호출하지 않을 경우 기본 값으로 초기화되어 버림. 별도 백업이 없을 경우 영구적인 데이타 유실로 이어짐.
		memorystream.SeekToBegin();
		ReadFrom(memorystream);
	}

	public void BackUpToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination)
	{
		GameSaveDataHelper.SetParseData<int>(source, destination, "itemShopVersion");

		GameSaveDataHelper.SetParseData<bool>(source, destination, "noBannerAds");
		usingItem.BackUpToAnotherParse(source, destination);
		freeTicket.BackUpToAnotherParse(source, destination);

		GameSaveDataHelper.SetParseData<IList<int>>(source, destination, "purchaseList");
	}
}
