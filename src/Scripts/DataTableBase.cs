/*
 * Generic singleton base for CSV-backed data tables. Init runs one CSV parse per sheet in
 * sequence, each parser forwarding its records to the subclass's DataParserEventHandler, then
 * marks the table Initialized so later calls return at once.
 */
using UnityEngine;
using System;
using System.Collections;

public abstract class DataTableBase<T> : BlSingleton<T>, DataTableBaseInterface where T: BlSingleton<T>
{
  protected int currentParsingSheetIndex {
    get;
    private set;
  }

  public bool Initialized;

	void Awake()
	{
    this.Initialized = false;
    this.currentParsingSheetIndex = 0;
 	}

  public IEnumerator Init(int version = -777)
  {
    if (this.Initialized)
    {
      yield break;
    }

    int indexSheet = 0;

    while (indexSheet < this.SheetCount())
    {
      // Set before each parse starts, so the subclass handler can read which sheet index the
      // incoming records belong to.
      this.currentParsingSheetIndex = indexSheet;

      BlCSVParser parser = BlCSVParser.Create();
      parser.Delegator += new BlCSVParser.EventHandler(this.DataParserEventHandler);

      yield return StartCoroutine(parser.ParseCSV(this.DataFileName(), version));

      indexSheet++;
    }

    this.Initialized = true;
  }

  protected abstract void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data);
  protected abstract string DataFileName();

  protected virtual int SheetCount()
  {
    return 1;
  }

  protected virtual bool IsAlwaysDownloadedData()
  {
    return false;
  }
}
