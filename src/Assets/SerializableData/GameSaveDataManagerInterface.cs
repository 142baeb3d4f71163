/*
 * Contract for save data parts that stream in memory and also write to, read from and copy between
 * Parse objects.
 */
using Parse;

public interface GameSaveDataManagerInterface : BlMemoryStreamHandler
{
	void Initialize();
	void OnSuspend();
	void OnResume();
	void WriteToParse(ParseObject parseObject);
	void ReadFromParse(ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null);
	void BackUpToAnotherParse(ParseObject source, ParseObject destination);
}
