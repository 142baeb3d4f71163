/*
 * Holds one row of the exponent mark table, an exponent with its mark string, and can scale a
 * mantissa by ten to that exponent.
 */
using System;

public class ExpMarkDataTableRecord
{
    public int exp
    {
        get;
        private set;
    }

    public string markString
    {
        get;
        private set;
    }

    public ExpMarkDataTableRecord(int _exp, string _markString)
    {
        exp = _exp;
        markString = _markString;
    }

    public void Log()
    {
    }

    public double GetValue(float value)
    {

        // For exp 3 and a value of 4.5, this gives 4500.
        double totalValue = value * Math.Pow(10, (float)exp);
        return totalValue;
    }


}
