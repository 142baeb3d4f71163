/*
 * Builds a lookup of display marks keyed by decimal exponent from one CSV sheet, and uses it to
 * format large doubles as a short number followed by a mark. Numbers are handled as a mantissa and
 * a power of ten: Exponent finds the power, GetWithValue rounds it down to a multiple of three to
 * pick a mark, and the string methods scale the value by that mark's exponent. Every value below
 * 1, negatives included, is treated as 0. Any exponent that formatting reaches must exist as a key
 * in the table.
 */
using System.Collections.Generic;
using System.Linq;
using System;

public class ExpMarkDataTable : DataTableBase<ExpMarkDataTable>
{
    /// <summary>
    /// Keyed by the record's exp column, so each exponent in the CSV must be unique.
    /// </summary>
    Dictionary<int, ExpMarkDataTableRecord> recordDictionary = new Dictionary<int, ExpMarkDataTableRecord>();

    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
    {
        // Row 0 is skipped; every later row gives an exponent and its mark string.
        if (data.row >= 1) {
            ExpMarkDataTableRecord record = new ExpMarkDataTableRecord(data.Read().ToInt32(), data.Read().ToString());

            Add(record);
        }
    }

    protected override string DataFileName()
    {
        string[] TableName = {
            "ScriptData/TapZombie_ExpMark/ExpMark.csv"
        };

        // Only sheet index 0 exists, matching SheetCount.
        return TableName[currentParsingSheetIndex];
    }

    protected override int SheetCount()
    {
        return 1;
    }

    public void Add(ExpMarkDataTableRecord record)
    {
        // Dictionary.Add throws on a duplicate exponent.
        recordDictionary.Add(record.exp, record);
    }

    public ExpMarkDataTableRecord Get(int exp)
    {
        // The dictionary indexer throws KeyNotFoundException when no row has this exponent.
        return recordDictionary[exp];
    }

    public ExpMarkDataTableRecord GetWithValue(double value)
    {
        if (value < 1) {
            value = 0;
        }

        int exponent = this.Exponent(value);

        // Rounds down to a multiple of three: for 45,678 the exponent is 4, the remainder is 1 and
        // the key is 3.
        int reminder = exponent % 3;
        int expMarkExponent = exponent - reminder;

        return Get(expMarkExponent);
    }

    #region Helper Methods

    public double GetValue(float value, int exponent)
    {

        double totalValue = value * Math.Pow(10, exponent);
        return totalValue;
    }

    public int Exponent(double value)
    {
        if (value < 1) {
            value = 0;
        }

        // For 0, Log10 gives negative infinity, which the next check clamps to 0.
        double exponent = Math.Floor(Math.Log10(Math.Abs(value)));

        if (exponent < 0) {
            exponent = 0;
        }

        return (int)exponent;
    }

    public void ExtractComponent(double totalValue, out float value, out int exponent)
    {
        if (totalValue < 1) {
            totalValue	 = 0;
        }

        exponent = this.Exponent(totalValue);

        // 45,678 splits into a value of 4.5678 and an exponent of 4; GetValue reverses this,
        // within float precision.
        value = (float)(totalValue / Math.Pow(10, exponent));
    }

    public string ValueToStringWithExponent(double value)
    {
        if (value < 1) {
            value = 0;
        }

        ExpMarkDataTableRecord record = this.GetWithValue(value);

        // For 45,678 with a key of 3, tempValue is 45.678.
        double tempValue = value / Math.Pow(10, record.exp);

        string result = null;

        // Below a thousand the whole value is printed with no mark, rounded to an integer by f0.
        if (record.exp < 3) {
            result = string.Format("{0:f0}", value);
        } else {
            // Truncates rather than rounds to two decimals: 45.678 gives 4567, whose remainder 67
            // keeps "45.67", while 45.0 prints as "45".
            if ((int)(Math.Truncate(tempValue * 100)) % 100 != 0) {
                result = result.Append(string.Format("{0:f2}", Math.Truncate(tempValue * 100) / 100));
            } else {
                result = result.Append(string.Format("{0:f0}", Math.Truncate(tempValue * 100) / 100));
            }

            if (record.exp > 0) {
                // The mark string is passed to Append after the number.
                result = result.Append(record.markString);
            }
        }

        return result;
    }

    public string ValueToStringWithExponent(double value, int exponent)
    {
        if (value < 1) {
            value = 0;
        }

        // Here value is taken as already scaled to the given exponent, which must be a key in the
        // table.
        ExpMarkDataTableRecord record = this.Get(exponent);

        double tempValue = value;

        string result = null;

        if (record.exp < 3) {
            result = string.Format("{0:f0}", value);
        } else {
            if ((int)(Math.Truncate(tempValue * 100)) % 100 != 0) {
                result = result.Append(string.Format("{0:f2}", Math.Truncate(tempValue * 100) / 100));
            } else {
                result = result.Append(string.Format("{0:f0}", Math.Truncate(tempValue * 100) / 100));
            }

            if (record.exp > 0) {
                result = result.Append(record.markString);
            }
        }

        return result;
    }

    #endregion
}
