/*
 * Parses CSV text as a coroutine on a short-lived GameObject and hands each record to Delegator
 * subscribers, with row 0 sent as the header. Create builds the host object, and ParseCSV loads
 * the text from an asset bundle before parsing it all in one frame. The ParseCSVTextAssetCoroutine
 * overloads accept a TextAsset or a string and can spread the work over frames. A record whose
 * quote characters do not pair up is joined with the following lines. After the last record, the
 * host GameObject destroys itself, so each instance serves a single parse.
 */
using System.Collections; //for IEnumerator of Coroutine
using System.IO;
using UnityEngine;

public class BlCSVParser : MonoBehaviour
{
    /// <summary>
    /// Delegator must have a subscriber before parsing starts, because ParseData calls Invoke on it
    /// directly.
    /// </summary>
    public delegate void EventHandler(BlCSVParser sender, Event CSVParserEvent, BlCSVParserRecord data);
    public event EventHandler Delegator;

    public enum Event
    {
        TransferringHeader = 0,
        TransferringRecord
    }

    public static BlCSVParser Create()
    {
		GameObject newObject = new GameObject();
        BlCSVParser newScript = newObject.AddComponent<BlCSVParser>();
        newObject.name = "BlCSVParser";
        return newScript;
    }

    public IEnumerator ParseCSV(string assetBundleName, int version)
    {
        TextAsset csvTextAsset = null;
        // The callback stores the loaded asset, and the check below runs only after LoadCSV has
        // finished. On the early exit, the host GameObject is not destroyed.
        yield return StartCoroutine(AssetBundleHelper.Instance.LoadCSV(assetBundleName, version, 
        (result) =>
        {
            csvTextAsset = result;
        }
        ));

        if (csvTextAsset == null || string.IsNullOrEmpty(csvTextAsset.text))
        {
            yield break;
        }

        // Passing 0 means the parse runs without any per-frame limit.
        yield return StartCoroutine(ParseCSVTextAssetCoroutine(assetBundleName, csvTextAsset, 0));
    }

    public IEnumerator ParseCSVTextAssetCoroutine(string filePath, TextAsset csvTextAsset, int maxParsingLinePerFrame)
    {
        TextReader textReader = new StringReader(csvTextAsset.text);

        yield return StartCoroutine(_ParseCSVTextReader(filePath, textReader, maxParsingLinePerFrame));
    }

    public IEnumerator ParseCSVTextAssetCoroutine(string filePath, string csvText, int maxParsingLinePerFrame)
    {
        TextReader textReader = new StringReader(csvText);

        yield return StartCoroutine(_ParseCSVTextReader(filePath, textReader, maxParsingLinePerFrame));
    }

    private IEnumerator _ParseCSVTextReader(string filePath, TextReader textReader, int maxParsingLinePerFrame)
    {
        // Both the typographic quote and the ASCII double quote are treated as field wrappers.
        char[] wrapperBegin = new char[2] { '”', '"' };
        char[] wrapperEnd = new char[2] { '”', '"' };

        int lineCount = 0;
        string inputData = textReader.ReadLine();

        // While the quote count is odd, the next line is appended after a newline, so a quoted
        // field that spans lines stays in one record.
        while (inputData.Count(wrapperBegin) % 2 == 1)
        {
            string nextLine = textReader.ReadLine();
            if (nextLine == null)
            {
                break;
            }
            inputData = inputData.Append(System.Environment.NewLine);
            inputData = inputData.Append(nextLine);
        }

        int lastParsedLineCount = 0;
        while (inputData != null)
        {
            lastParsedLineCount++;

            // With a limit of 100, records 1 to 100 are parsed in this frame, and the 101st waits
            // for the next one.
            if (maxParsingLinePerFrame > 0 && lastParsedLineCount > maxParsingLinePerFrame)
            {
                lastParsedLineCount = 0;
                yield return null;
            }

            string[] stringList = inputData.SplitToStringArray(wrapperBegin, wrapperEnd, true, new char[] { ',' });

            int arrayLength = stringList.Length;

            // Only the first empty field is logged; the record is still passed on. lineCount
            // counts records rather than text lines.
            for (int i = 0; i < arrayLength; ++i)
            {
                if (stringList[i].Length == 0)
                {
                    Debug.LogError("Obbenor CSV file error!!!!,       FilePath : " + filePath 
                        + " ... Line(" + lineCount + ")   null data found!");
                    break;
                }
            }

            // A record with no fields does not advance lineCount, so row numbers count only the
            // records that were delivered.
            if (stringList.Length == 0)
            {
                inputData = textReader.ReadLine();
                continue;
            }
            else
            {
                ParseData(stringList, lineCount);

                inputData = textReader.ReadLine();
                if (inputData == null)
                {
                    break;
                }

                while (inputData.Count(wrapperBegin) % 2 == 1)
                {
                    string nextLine = textReader.ReadLine();
                    if (nextLine == null)
                    {
                        break;
                    }
                    inputData = inputData.Append(System.Environment.NewLine);
                    inputData = inputData.Append(nextLine);
                }
                
                lineCount++;
            }
        }

        textReader.Dispose();
        textReader = null;

        // The reader is disposed first, and destruction waits one frame.
        yield return null;

        Destroy(this.gameObject);
    }

    public void ParseData(string[] inputData, int row)
    {
        BlCSVParserRecord data = new BlCSVParserRecord
        {
            row = row,
            col = 0,
            dataArray = inputData
        };

        // Row 0 is always reported as the header, so the first delivered record must hold the
        // column names.
        if (row == 0)
        {
            Delegator.Invoke(this, Event.TransferringHeader, data);
        }
        else
        {
            Delegator.Invoke(this, Event.TransferringRecord, data);
        }
    }
}

/// <summary>
/// Cursor over one record's fields: Read returns the field at col and advances it, and Begin
/// rewinds it. As a struct, a copy keeps its own col, and reading past the last field throws
/// IndexOutOfRangeException.
/// </summary>
public struct BlCSVParserRecord
{
    public string[] dataArray;

    public int row;
	public int col;

    public void Begin()
    {
        col = 0;
    }

	public string Read()
	{
        return dataArray[col++];
	}

	public int TotalColCount()
	{
		return dataArray.Length;
	}
}
