/*
 * Holds four double currencies plus a nested crystal ledger and saves them to a binary stream and
 * to Parse fields. WriteTo writes the version and four doubles and then the crystal block, and
 * ReadFrom reads them in that order, handing the rest of the stream to the crystal. ReadFromParse
 * does not set fields directly: it writes Parse values into a stream in WriteTo's layout, rewinds
 * it and loads through ReadFrom.
 */
using UnityEngine;

using Parse;

public class GameSaveDataResource : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
	const int latestVersion = 1;

	int version;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble enzyme;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble coin;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble ammo;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble gold;

	public GameSaveDataCrystal crystal = new GameSaveDataCrystal();

	/// <summary>
	/// Passing false keeps the crystal ledger as it is while the four currencies go to 0.
	/// </summary>
	public void Initialize(bool includeCrystal)
	{
		version = latestVersion;

		enzyme = 0d;
		coin = 0d;
		ammo = 0d;
		gold = 0d;

		if (includeCrystal == true) { crystal.Initialize(); }
	}

	public void Initialize() { Initialize(true); }

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);

		destination.Write((double)enzyme);
		destination.Write((double)coin);
		destination.Write((double)ammo);
		destination.Write((double)gold);
		
		crystal.WriteTo(destination);
	}

	/// <summary>
	/// Fields are reset before the version is read, so an unmatched version yields zeros and an
	/// empty crystal ledger; a newer version or a failed crystal read returns false.
	/// </summary>
	public bool ReadFrom(BlMemoryStream source)
	{
		bool success = true;

		Initialize(true);
	
		version = source.ReadInt();

		switch (version)
		{
		case latestVersion:
			enzyme = source.ReadDouble();
			coin = source.ReadDouble();
			ammo = source.ReadDouble();
			gold = source.ReadDouble();
			if (!crystal.ReadFrom(source)) { success = false; }
			break;
		}

		if (version > latestVersion) { success = false; }
		version = latestVersion; // Update

		return success;
	}

	public void OnSuspend() { }
	public void OnResume() { }

	public void WriteToParse(ParseObject parseObject)
	{
		GameSaveDataHelper.SetParseData(parseObject, "resourceVersion", latestVersion);

		double number;
		int exponent;

		// Enzyme and gold are stored as a number and exponent pair from CurrencyHelper, while coin
		// and ammo are stored as plain doubles.
		CurrencyHelper.GetTotalCurrencyToExponential((double)enzyme, out number, out exponent);
		GameSaveDataHelper.SetParseData(parseObject, "enzyme_Number", number);
		GameSaveDataHelper.SetParseData(parseObject, "enzyme_Exponent", exponent);

		GameSaveDataHelper.SetParseData(parseObject, "old_Coin", (double)coin);
		GameSaveDataHelper.SetParseData(parseObject, "old_ammo", (double)ammo);
		CurrencyHelper.GetTotalCurrencyToExponential((double)gold, out number, out exponent);
		GameSaveDataHelper.SetParseData(parseObject, "gold_Number", number);
		GameSaveDataHelper.SetParseData(parseObject, "gold_Exponent", exponent);

		// The total crystal balance goes under its own key, but ReadFromParse does not read it
		// back and BackUpToAnotherParse does not copy it; the ledger keys written next restore the
		// balance.
		GameSaveDataHelper.SetParseData(parseObject, "crystal", crystal.Get());

		crystal.WriteToParse(parseObject);
	}

	public void ReadFromParse(ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
	{
		BlMemoryStream parseMemoryStream = memoryStreamFromOtherClass; if (parseMemoryStream == null) { parseMemoryStream = new BlMemoryStream(); }
		
		/*
		 * Caution: Loading Order - resource -> systemInfo
		 */

		parseMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "resourceVersion", latestVersion));
		
		double number = GameSaveDataHelper.GetParseData<double>(parseObject, "enzyme_Number", 0);
		int exponent = GameSaveDataHelper.GetParseData<int>(parseObject, "enzyme_Exponent", 0);
		double currency = CurrencyHelper.GetExponentialCurrencyToTotal(number, exponent);
		parseMemoryStream.Write(currency);
		
		// Missing coin or ammo keys fall back to the values already in memory, because these
		// defaults are taken before ReadFrom resets the fields.
		parseMemoryStream.Write(GameSaveDataHelper.GetParseData<double>(parseObject, "old_Coin", coin));
		parseMemoryStream.Write(GameSaveDataHelper.GetParseData<double>(parseObject, "old_ammo", ammo));
		
		number = GameSaveDataHelper.GetParseData<double>(parseObject, "gold_Number", 0);
		exponent = GameSaveDataHelper.GetParseData<int>(parseObject, "gold_Exponent", 0);
		currency = CurrencyHelper.GetExponentialCurrencyToTotal(number, exponent);
		parseMemoryStream.Write(currency);

		// The crystal block must be appended after gold and before the rewind, so that the stream
		// matches WriteTo's layout.
		crystal.ReadFromParse(parseObject, parseMemoryStream);
		
		parseMemoryStream.SeekToBegin();

		ReadFrom(parseMemoryStream);
	}

	public void BackUpToAnotherParse(ParseObject source, ParseObject destination)
	{
		GameSaveDataHelper.SetParseData<int>(source, destination, "resourceVersion");
		
		GameSaveDataHelper.SetParseData<double>(source, destination, "enzyme_Number");
		GameSaveDataHelper.SetParseData<int>(source, destination, "enzyme_Exponent");

		GameSaveDataHelper.SetParseData<double>(source, destination, "old_Coin");
		GameSaveDataHelper.SetParseData<double>(source, destination, "old_ammo");
		
		GameSaveDataHelper.SetParseData<double>(source, destination, "gold_Number");
		GameSaveDataHelper.SetParseData<int>(source, destination, "gold_Exponent");

		crystal.BackUpToAnotherParse(source, destination);
	}
}
