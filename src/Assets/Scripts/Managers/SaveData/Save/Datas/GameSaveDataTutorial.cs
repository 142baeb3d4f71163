/*
 * Tracks which tutorials are complete, as a bool array indexed by the TutorialIdentifier value,
 * and which tutorial ids have had their reward claimed. It persists both to a versioned stream and
 * to Parse. Loading a version 1 or 2 save appends true entries to the flag array, so tutorials
 * added later count as already done for those players. Version 3 saves lack the reward list, and
 * versions 1 to 3 all start with an empty one. The Parse path rebuilds a stream and decodes it
 * through ReadFrom.
 */
using System;
using System.Collections.Generic;
using Parse;

public class GameSaveDataTutorial : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
	private const int latestVersion = 4;

	private int version;

	private bool[] completeFlagArray;

	private List<int> rewardRecrivedTutorialIdentifierList;

	/// <summary>
	/// The enum's int value is the array index. An identifier at or past the array length throws
	/// IndexOutOfRangeException. The length is 17 after Initialize, but after a load it is whatever
	/// was saved plus any padding.
	/// </summary>
	public bool Complete(TutorialIdentifier identifier)
	{
		return completeFlagArray[(int)identifier];
	}

	public void Complete(TutorialIdentifier identifier, bool flag)
	{
		completeFlagArray[(int)identifier] = flag;
	}

	public void Initialize()
	{
		version = latestVersion;
		// A fresh record has 17 tutorial slots, all incomplete.
		completeFlagArray = new bool[17];
		for (int i = 0; i < completeFlagArray.Length; i++)
		{
			completeFlagArray[i] = false;
		}
		rewardRecrivedTutorialIdentifierList = new List<int>();
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);
		destination.Write(completeFlagArray);
		destination.Write(rewardRecrivedTutorialIdentifierList);
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		bool result = true;
		// If the version matches no case, the 17-slot array and the empty list from Initialize are
		// kept.
		Initialize();
		version = source.ReadInt();
		if (version > latestVersion)
		{
			result = false;
		}
		switch (version)
		{
		case 1:
			ReadFrom_Ver1(source);
			break;
		case 2:
			ReadFrom_Ver2(source);
			break;
		case 3:
			ReadFrom_Ver3(source);
			break;
		case 4:
			ReadFrom_Ver4(source);
			break;
		}
		version = latestVersion;
		return result;
	}

	public void ReadFrom_Ver4(BlMemoryStream source)
	{
		// Version 4 is the flag array followed by the reward id list, the same order WriteTo uses.
		completeFlagArray = source.ReadBoolArray();
		rewardRecrivedTutorialIdentifierList = source.ReadIntList();
	}

	public void ReadFrom_Ver3(BlMemoryStream source)
	{
		completeFlagArray = source.ReadBoolArray();
		// Version 3 data has no reward list, so no rewards count as received.
		rewardRecrivedTutorialIdentifierList = new List<int>();
	}

	public void ReadFrom_Ver2(BlMemoryStream source)
	{
		completeFlagArray = source.ReadBoolArray();
		// Five true entries are appended. For example, a saved array of 12 flags becomes 17, with
		// the five new slots marked complete.
		List<bool> list = completeFlagArray.ToList();
		bool item = true;
		bool item2 = true;
		bool item3 = true;
		bool item4 = true;
		bool item5 = true;
		list.Add(item);
		list.Add(item2);
		list.Add(item3);
		list.Add(item4);
		list.Add(item5);
		completeFlagArray = list.ToArray();
		rewardRecrivedTutorialIdentifierList = new List<int>();
	}

	public void ReadFrom_Ver1(BlMemoryStream source)
	{
		completeFlagArray = source.ReadBoolArray();
		// Version 1 data is padded with six true entries instead of five.
		List<bool> list = completeFlagArray.ToList();
		bool item = true;
		bool item2 = true;
		bool item3 = true;
		bool item4 = true;
		bool item5 = true;
		bool item6 = true;
		list.Add(item);
		list.Add(item2);
		list.Add(item3);
		list.Add(item4);
		list.Add(item5);
		list.Add(item6);
		completeFlagArray = list.ToArray();
		// Loading version 1 data also registers an event with the event-board singleton, so this
		// read has a side effect beyond filling fields.
		BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Register(TutorialExtensionGuideEtcUnit_EventBoard.Event.ConvertFromVer1ToVer3);
		rewardRecrivedTutorialIdentifierList = new List<int>();
	}

	public void RewardRecrivedTutorialIdentifierList_Add(int tutorialIdentifier)
	{
		// Ids stay unique, so repeated claims record one entry.
		rewardRecrivedTutorialIdentifierList.AddIfDoesNotContain(tutorialIdentifier);
	}

	public bool RewardRecrivedTutorialIdentifierList_Received(int tutorialIdentifier)
	{
		return rewardRecrivedTutorialIdentifierList.Contains(tutorialIdentifier);
	}

	public void OnSuspend()
	{
	}

	public void OnResume()
	{
	}

	public void WriteToParse(ParseObject parseObject)
	{
		GameSaveDataHelper.SetParseData(parseObject, "tutorialVersion", latestVersion);
		// The list is uploaded as an array, alongside the flag array.
		GameSaveDataHelper.SetParseDataArray(parseObject, "tutorialComplete", completeFlagArray);
		GameSaveDataHelper.SetParseDataArray(parseObject, "tutorialRewardReceived", rewardRecrivedTutorialIdentifierList.ToArray());
	}

	public void ReadFromParse(ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
	{
		BlMemoryStream blMemoryStream = memoryStreamFromOtherClass;
		if (blMemoryStream == null)
		{
			blMemoryStream = new BlMemoryStream();
		}
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "tutorialVersion", latestVersion));
		// Missing keys fall back to the in-memory flags and list, converted to the IList types the
		// stream accepts.
		blMemoryStream.Write(GameSaveDataHelper.GetParseData<IList<bool>>(parseObject, "tutorialComplete", completeFlagArray.ToList()));
		blMemoryStream.Write(GameSaveDataHelper.GetParseData<IList<int>>(parseObject, "tutorialRewardReceived", rewardRecrivedTutorialIdentifierList));
		blMemoryStream.SeekToBegin();
		ReadFrom(blMemoryStream);
	}

	public void BackUpToAnotherParse(ParseObject source, ParseObject destination)
	{
		GameSaveDataHelper.SetParseData<int>(source, destination, "tutorialVersion");
		GameSaveDataHelper.SetParseData<IList<bool>>(source, destination, "tutorialComplete");
		GameSaveDataHelper.SetParseData<IList<int>>(source, destination, "tutorialRewardReceived");
	}
}
