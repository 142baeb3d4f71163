/*
 * Keeps a crystal balance as append-only ledgers: each grant and each spend is stored as its own
 * int in one of four lists, split by play or billing origin, and the balance is summed on demand
 * rather than stored. Use(int) spends billing crystals before play crystals and records each part
 * in the matching used list. WriteTo and ReadFrom move the version and the four lists in one fixed
 * order, and ReadFromParse rebuilds that same layout from Parse keys for a later ReadFrom.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Parse;

public class GameSaveDataCrystal : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
	const int latestVersion = 1;

	/// <summary>
	/// Set to latestVersion by Initialize and again at the end of ReadFrom, so after a load it no
	/// longer holds the version that was read.
	/// </summary>
	int version;

	// 0: Free(FreeReward, Shop NOT$, TapJoy -> 거의 무료), 1: Purchase(Shop $$)
	List<int> crystalSourceInPlayList;		// Free
	List<int> crystalSourceInAppBillingList;// Purchase
	
	List<int> crystalUsedInPlayList;		// Free
	List<int> crystalUsedInAppBillingList;	// Purchase

	public enum CrystalSource
	{
		InPlay = 0, InAppBilling = 1,
	}

	/// <summary>
	/// Replaces all four lists with new empty ones, dropping every earlier grant and spend;
	/// ReadFrom calls this first, so a stream with an unmatched version leaves an empty ledger.
	/// </summary>
	public void Initialize()
	{
		version = latestVersion;
		
		crystalSourceInPlayList = new List<int>();
		crystalSourceInAppBillingList = new List<int>();
		
		crystalUsedInPlayList = new List<int>();
		crystalUsedInAppBillingList = new List<int>();
	}

	// ##### ADD #####
	public void Add(CrystalSource source, int amount)
	{
		switch (source)
		{
		case CrystalSource.InPlay: crystalSourceInPlayList.Add(amount); break;
		case CrystalSource.InAppBilling: crystalSourceInAppBillingList.Add(amount); break;
		}
	}

	// ##### GET #####
	public int Get()
	{
		return Get(CrystalSource.InPlay) + Get(CrystalSource.InAppBilling);
	}

	/// <summary>
	/// The balance for one source is the sum of its grants minus the sum of its spends, 0 when both
	/// lists are empty; for example, grants of 10 and 5 with a spend of 3 give 12.
	/// </summary>
	public int Get(CrystalSource source)
	{
		int crystal = 0;
		int listCount = 0;
		switch (source)
		{
		case CrystalSource.InPlay:
			listCount = crystalSourceInPlayList.Count;
			for (int i = 0; i < listCount; i++)
			{
				crystal += crystalSourceInPlayList[i];
			}

			listCount = crystalUsedInPlayList.Count;
			for (int i = 0; i < listCount; i++)
			{
				crystal -= crystalUsedInPlayList[i];
			}
			break;
			
		case CrystalSource.InAppBilling:
			listCount = crystalSourceInAppBillingList.Count;
			for (int i = 0; i < listCount; i++)
			{
				crystal += crystalSourceInAppBillingList[i];
			}

			listCount = crystalUsedInAppBillingList.Count;
			for (int i = 0; i < listCount; i++)
			{
				crystal -= crystalUsedInAppBillingList[i];
			}
			break;
		}
		return crystal;
	}

	// ##### USE #####
	public void Use(int amount) // Priority: Paid Item > Free
	{
		// Example: with 5 billing and 10 play crystals, Use(8) takes all 5 billing, leaves amount
		// at 3 and records 3 against play, while Use(3) records only 3 against billing.
		int ownedPaidCrystal = Get(CrystalSource.InAppBilling);
		int needFreeCrystal = 0;
		int needPaidCrystal = 0;
		
		if (Get(CrystalSource.InAppBilling) > 0)
		{
			if (amount > ownedPaidCrystal)
			{
				needPaidCrystal = ownedPaidCrystal;
			}
			else
			{
				needPaidCrystal = amount;
			}

			amount -= needPaidCrystal;
		}

		if (amount > 0)
		{
			needFreeCrystal = amount;
		}

		if (needFreeCrystal > 0)
		{
			Use(CrystalSource.InPlay, needFreeCrystal);
		}

		if (needPaidCrystal > 0)
		{
			Use(CrystalSource.InAppBilling, needPaidCrystal);
		}
	}
	
	public void Use(CrystalSource source, int amount)
	{
		switch (source)
		{
		case CrystalSource.InPlay: crystalUsedInPlayList.Add(amount); break;
		case CrystalSource.InAppBilling: crystalUsedInAppBillingList.Add(amount); break;
		}
	}

	public void WriteTo(BlMemoryStream destination)
	{
		// This write order must match the read order in ReadFrom and the write order in
		// ReadFromParse.
		destination.Write(version); // version

		destination.Write(crystalSourceInPlayList);
		destination.Write(crystalSourceInAppBillingList);
		
		destination.Write(crystalUsedInPlayList);
		destination.Write(crystalUsedInAppBillingList);
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		bool success = true;

		Initialize();

		// A version newer than latestVersion makes the result false, and since no case matches it,
		// the lists stay empty.
		version = source.ReadInt(); if (version > latestVersion) { success = false; }

		switch (version)
		{
		case latestVersion:
			crystalSourceInPlayList = source.ReadIntList();
			crystalSourceInAppBillingList = source.ReadIntList();

			crystalUsedInPlayList = source.ReadIntList();
			crystalUsedInAppBillingList = source.ReadIntList();
			break;
		}

        version = latestVersion; // Update

        return success;
	}
	public void OnSuspend() { }
	public void OnResume() { }

	public void WriteToParse(ParseObject parseObject)
	{
		GameSaveDataHelper.SetParseData(parseObject, "crystalVersion", latestVersion);

		GameSaveDataHelper.SetParseDataArray(parseObject, "freeCrystal", crystalSourceInPlayList.ToArray());
		GameSaveDataHelper.SetParseDataArray(parseObject, "purchaseCrystal", crystalSourceInAppBillingList.ToArray());

		GameSaveDataHelper.SetParseDataArray(parseObject, "usedFreeCrystal", crystalUsedInPlayList.ToArray());
		GameSaveDataHelper.SetParseDataArray(parseObject, "usedPurchaseCrystal", crystalUsedInAppBillingList.ToArray());
	}

	/// <summary>
	/// Appends the version and four lists to the stream in WriteTo's layout without reading them
	/// back, so the caller must rewind and call ReadFrom; missing or null keys fall back to the
	/// current in-memory lists.
	/// </summary>
	public void ReadFromParse(ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
	{
		BlMemoryStream parseMemoryStream = memoryStreamFromOtherClass; if (parseMemoryStream == null) { parseMemoryStream = new BlMemoryStream(); }

		parseMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "crystalVersion", latestVersion));
		
		parseMemoryStream.Write(GameSaveDataHelper.GetParseData<IList<int>>(parseObject, "freeCrystal", crystalSourceInPlayList));
		parseMemoryStream.Write(GameSaveDataHelper.GetParseData<IList<int>>(parseObject, "purchaseCrystal", crystalSourceInAppBillingList));
		
		parseMemoryStream.Write(GameSaveDataHelper.GetParseData<IList<int>>(parseObject, "usedFreeCrystal", crystalUsedInPlayList));
		parseMemoryStream.Write(GameSaveDataHelper.GetParseData<IList<int>>(parseObject, "usedPurchaseCrystal", crystalUsedInAppBillingList));
	}

	/// <summary>
	/// Copies each crystal key between Parse objects; a key absent from the source is written to
	/// the destination as 0 or null.
	/// </summary>
	public void BackUpToAnotherParse(ParseObject source, ParseObject destination)
	{
		GameSaveDataHelper.SetParseData<int>(source, destination, "crystalVersion");
		
		GameSaveDataHelper.SetParseData<IList<int>>(source, destination, "freeCrystal");
		GameSaveDataHelper.SetParseData<IList<int>>(source, destination, "purchaseCrystal");
		
		GameSaveDataHelper.SetParseData<IList<int>>(source, destination, "usedFreeCrystal");
		GameSaveDataHelper.SetParseData<IList<int>>(source, destination, "usedPurchaseCrystal");
	}
}
