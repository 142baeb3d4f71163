/*
 * Keeps sound, music, language and push settings and reads and writes them in a versioned binary
 * layout. Initialize sets defaults, taking the language from the device, and ReadFrom resets to
 * those defaults before reading, so fields absent from older versions keep them. Version 1 holds
 * the two sound flags, version 2 adds the language, and version 3 adds the push flag; WriteTo
 * writes the version 3 layout. SetLanguage checks a name against the string table, falls back to
 * English, and sets the Korean flag.
 */
using UnityEngine;


public class GameSaveDataGNBSetting : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
    /// <summary>
    /// Version 3 layout: version, sound flag, music flag, language string, push flag, in the order
    /// WriteTo writes them.
    /// </summary>
    private const int latestVersion = 3;

    private int version;

    public bool soundPlay;
    
    public bool musicPlay;
    
    public string language { get; private set; }
    
    public bool isCurrenLanguageKorean;

    public bool pushState;

    public GameSaveDataGNBSetting()
    {
    }

    public void Initialize()
    {
        version = latestVersion;

        soundPlay = true;
        musicPlay = true;

        language = BlDeviceInfo.SystemLanguage();
        isCurrenLanguageKorean = false;
        // Validates the device language, replacing an unsupported one with English and setting the
        // Korean flag to match.
        SetLanguage(language);

        pushState = true;
    }

    public void WriteTo(BlMemoryStream destination)
    {
        destination.Write(version);
        destination.Write(soundPlay);
        destination.Write(musicPlay);
        destination.Write(language);
        destination.Write(pushState);
    }

    public bool ReadFrom(BlMemoryStream source)
    {
        bool isSucceeded = true;

        Initialize();

        version = source.ReadInt();

        // A newer version is reported as failure; with no matching case below, the fields keep
        // their Initialize defaults.
        if (version > latestVersion)
            isSucceeded = false;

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

        version = latestVersion;

        return isSucceeded;
    }

    private void Version1Read(BlMemoryStream source)
    {
        soundPlay = source.ReadBool();
        musicPlay = source.ReadBool();
    }

    private void Version2Read(BlMemoryStream source)
    {
        soundPlay = source.ReadBool();
        // Version 2 and 3 reads push the flags into the sound manager right away; a version 1 read
        // does not.
        BlSoundManager.Instance.IsEnableEffectPlay = soundPlay;
        musicPlay = source.ReadBool();
        BlSoundManager.Instance.IsEnableBGMPlay = musicPlay;
        // Stored as read; SetLanguage's availability check and Korean flag update are not applied
        // here.
        language = source.ReadString();
    }

    private void Version3Read(BlMemoryStream source)
    {
        // Version 3 is the version 2 layout followed by the push flag.
        Version2Read(source);
        pushState = source.ReadBool();
    }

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

    public void SetLanguage(string languageName)
    {
        if (BlSingleton<StringDataTable>.Instance.CheckAvailableLanguage(languageName) == false)
        {
            // Unknown names fall back to the English name from the string table.
            languageName = BlSingleton<StringDataTable>.Instance.GetLanguageName(StringDataTable.LanguageType.English);
        }

        language = languageName;

        if (language == BlSingleton<StringDataTable>.Instance.GetLanguageName(StringDataTable.LanguageType.Korean))
        {
            isCurrenLanguageKorean = true;
        }
        else
        {
            isCurrenLanguageKorean = false;
        }
    }
}
