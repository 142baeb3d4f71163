/*
 * Holds one stage row, pairing a tier identifier with a file name. Log prints both through the
 * strb builder.
 */
using System.Linq;
using UnityEngine;

///
/// <summary>
/// 하나의 row값에 대한 record class.
/// </summary>
public class StageDataTableRecord
{
	public StageDataTableRecord( int _tierIdentifier, string _fileName )
	{
        tierIdentifier = _tierIdentifier;
		fileName = _fileName;
    }

    public void Log()
    {
        strb.Set("class ImentDataTableRecord log : tierIdentifier:").Append(tierIdentifier).Append(" fileName:").Append(fileName)
            .Debug();
    }

	public int tierIdentifier { get; private set; }
	public string fileName { get; private set; }
}
