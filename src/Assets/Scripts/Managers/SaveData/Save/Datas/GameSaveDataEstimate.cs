/*
 * Stores whether the player has reviewed the game, which review prompts to show, when a review
 * prompt was last seen and a like flag, and persists them to a versioned binary stream and to a
 * Parse object. WriteTo always emits the version 3 layout. ReadFrom resets the fields, reads the
 * stored version and runs a chain of readers, where each newer reader first calls the older one
 * and then reads the fields its version added. ReadFromParse packs the Parse values into a stream
 * in WriteTo's order and decodes it through ReadFrom, so both sources share one decoder.
 * BackUpToAnotherParse copies the same keys between two Parse objects.
 */
using System;
using Parse;

public class GameSaveDataEstimate : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
	/// <summary>
	/// The stream layout that WriteTo emits. Adding a field needs a new VersionNRead, a new switch
	/// case and a higher value here.
	/// </summary>
	private const int latestVersion = 3;

	private int version;

	public bool isReviewed;

	public bool bShowAmyReview;

	public bool bShowLarryReview;

	public bool bShowDroneReview;

	public bool bShowTrophyReview;

	public bool bShowImplantReview;

	/// <summary>
	/// Persisted as the Int64 from ToBinary, which keeps the DateTime's Kind across a round trip.
	/// </summary>
	public DateTime lastSeenReview;

	public bool bFacebookLike;

	public void Initialize()
	{
		version = latestVersion;
		isReviewed = false;
		bShowAmyReview = false;
		bShowLarryReview = false;
		bShowDroneReview = false;
		bShowTrophyReview = false;
		bShowImplantReview = false;
		lastSeenReview = DateTime.Now;
		bFacebookLike = false;
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);
		destination.Write(isReviewed);
		destination.Write(bShowAmyReview);
		destination.Write(bShowLarryReview);
		destination.Write(bShowDroneReview);
		destination.Write(bShowTrophyReview);
		destination.Write(bShowImplantReview);
		destination.Write(lastSeenReview.ToBinary());
		destination.Write(bFacebookLike);
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		bool result = true;
		// Resetting first gives defaults to fields that an older version lacks. For example, a
		// version 1 record leaves lastSeenReview at DateTime.Now and bFacebookLike false.
		Initialize();
		version = source.ReadInt();
		// For a newer version, false is returned and no case below matches, so every field keeps
		// its Initialize default. A version of 0 or less also matches no case, but it returns
		// true.
		if (version > latestVersion)
		{
			result = false;
		}
		switch (version)
		{
		case 1:
			Version1Read(source);
			break;
		case 2:
			Version2Read(source);
			break;
		case 3:
			Version3Read(source);
			break;
		}
		// The data is upgraded in memory, so the next WriteTo writes the current layout.
		version = latestVersion;
		return result;
	}

	private void Version3Read(BlMemoryStream source)
	{
		// Fields must be read in the order WriteTo writes them: the version 2 fields come first,
		// then the bool that version 3 added.
		Version2Read(source);
		bFacebookLike = source.ReadBool();
	}

	private void Version2Read(BlMemoryStream source)
	{
		Version1Read(source);
		// Version 2 appended this Int64 timestamp after the six flags.
		lastSeenReview = DateTime.FromBinary(source.ReadInt64());
	}

	private void Version1Read(BlMemoryStream source)
	{
		isReviewed = source.ReadBool();
		bShowAmyReview = source.ReadBool();
		bShowLarryReview = source.ReadBool();
		bShowDroneReview = source.ReadBool();
		bShowTrophyReview = source.ReadBool();
		bShowImplantReview = source.ReadBool();
	}

	public void OnSuspend()
	{
	}

	public void OnResume()
	{
	}

	public void WriteToParse(ParseObject parseObject)
	{
		// The Parse keys mirror the stream fields one to one. ReadFromParse and
		// BackUpToAnotherParse must list the same keys.
		GameSaveDataHelper.SetParseData(parseObject, "reviewVersion", latestVersion);
		GameSaveDataHelper.SetParseData(parseObject, "isReviewed", isReviewed);
		GameSaveDataHelper.SetParseData(parseObject, "isShowAmyReview", bShowAmyReview);
		GameSaveDataHelper.SetParseData(parseObject, "isShowLarryReview", bShowLarryReview);
		GameSaveDataHelper.SetParseData(parseObject, "isShowDroneReview", bShowDroneReview);
		GameSaveDataHelper.SetParseData(parseObject, "isShowTrophyReview", bShowTrophyReview);
		GameSaveDataHelper.SetParseData(parseObject, "isShowImplantReview", bShowImplantReview);
		GameSaveDataHelper.SetParseData(parseObject, "lastSeenReview", lastSeenReview);
		GameSaveDataHelper.SetParseData(parseObject, "receivedFacebookLike", bFacebookLike);
	}

	public void ReadFromParse(ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
	{
		// A caller may supply its own stream. The values are written to it and then read back from
		// its start.
		BlMemoryStream blMemoryStream = memoryStreamFromOtherClass;
		if (blMemoryStream == null)
		{
			blMemoryStream = new BlMemoryStream();
		}
		// Each lookup falls back to the current field value, so a missing key keeps what is in
		// memory. A missing version key is treated as the latest layout.
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "reviewVersion", latestVersion));
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "isReviewed", isReviewed));
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "isShowAmyReview", bShowAmyReview));
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "isShowLarryReview", bShowLarryReview));
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "isShowDroneReview", bShowDroneReview));
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "isShowTrophyReview", bShowTrophyReview));
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "isShowImplantReview", bShowImplantReview));
		// Converted to Int64 because Version2Read expects ToBinary output.
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "lastSeenReview", lastSeenReview).ToBinary());
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "receivedFacebookLike", bFacebookLike));
		// Rewinds so ReadFrom starts at the version int written above.
		blMemoryStream.SeekToBegin();
		ReadFrom(blMemoryStream);
	}

	public void BackUpToAnotherParse(ParseObject source, ParseObject destination)
	{
		// Each key is copied with the type it was stored under.
		GameSaveDataHelper.SetParseData<int>(source, destination, "reviewVersion");
		GameSaveDataHelper.SetParseData<bool>(source, destination, "isReviewed");
		GameSaveDataHelper.SetParseData<bool>(source, destination, "isShowAmyReview");
		GameSaveDataHelper.SetParseData<bool>(source, destination, "isShowLarryReview");
		GameSaveDataHelper.SetParseData<bool>(source, destination, "isShowDroneReview");
		GameSaveDataHelper.SetParseData<bool>(source, destination, "isShowTrophyReview");
		GameSaveDataHelper.SetParseData<bool>(source, destination, "isShowImplantReview");
		GameSaveDataHelper.SetParseData<DateTime>(source, destination, "lastSeenReview");
		GameSaveDataHelper.SetParseData<bool>(source, destination, "receivedFacebookLike");
	}
}
