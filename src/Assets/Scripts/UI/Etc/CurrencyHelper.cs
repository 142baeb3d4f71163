/*
 * Converts a currency total into a mantissa and a power-of-ten exponent that is a multiple of
 * three, converts it back, and formats either form as text with a suffix looked up in
 * ExpMarkDataTable by exponent. The PrintExponentString overloads that take a total split it first
 * with GetTotalCurrencyToExponential, then format the pair.
 */
using UnityEngine;
using System;
using System.Text;

public class CurrencyHelper : MonoBehaviour 
{
	#region public static member function
	
	public static void GetTotalCurrencyToExponential ( double total , out double number , out int exponent )
	{
		// The digit count minus one: 12345 gives 4, so the quotient is 1, the exponent is 3 and
		// number becomes 12.345.
		int cipher					= GetNumberCipher ( total );

		int quotient				= (cipher / 3);

		int remainder				= quotient * 3;
		
		exponent					= remainder;

		if (cipher >= 3)
			number = total / System.Math.Pow(10, exponent);
		else
			number = total;
	}
	
	public static void GetExponentialCurrencyToTotal ( out double total , double number , int exponent )
	{
		// With a positive exponent, a mantissa of zero or less is replaced by 1, so (0, 3) yields
		// 1000.
		if ( exponent > 0 )
		{
			if ( number <= 0 )
				number = 1;
			
			total = number * System.Math.Pow(10, exponent );
		}
		else
		{
			total = number;
		}
	}
	
	public static double GetExponentialCurrencyToTotal ( double number , int exponent )
	{
		double total = 0;
		
		if ( exponent > 0 )
		{
			if ( number <= 0 )
				number = 1;
			
			total = number * System.Math.Pow(10, exponent );
		}
		else
		{
			total = number;
		}

		return total;
	}
	
	public static int GetNumberCipher ( double value )
	{
		int cipher = 0;
		
		// Values below 10, including zero and negatives, return 0.
		while ( value >= 10 )
		{
			value /= 10;
			cipher += 1;
		}
		
		return cipher;
	}
	
	#endregion
	
	#region static member function
	
	public static void PrintExponentString ( StringBuilder strBuilder , double amount , int exponent )
	{
		// Exponent 0 prints a whole number with no suffix; a positive exponent prints two decimals
		// plus the mark string.
		if ( exponent > 0 )
			strBuilder.AppendFormat( "{0:0.00}{1}" , amount , BlSingleton<ExpMarkDataTable>.Instance.Get ( exponent ).markString );
		else
			strBuilder.AppendFormat( "{0:0}" , amount );
	}

	public static void PrintExponentString ( StringBuilder strBuilder , double totalValue )
	{
		strBuilder.Append ( PrintExponentString ( totalValue ) );
	}

	public static string PrintExponentString ( double totalValue )
	{
		double amount;
		int exponent;

		GetTotalCurrencyToExponential ( totalValue , out amount , out exponent );

		return PrintExponentString ( amount , exponent  );
	}

	public static string PrintExponentString ( double amount , int exponent )
	{
		string str;

		if ( exponent > 0 )
			str = string.Format( "{0:0.00}{1}" , amount , BlSingleton<ExpMarkDataTable>.Instance.Get ( exponent ).markString );
		else
			str = string.Format ( "{0:0}" , amount );
		
		return str;
	}
	#endregion
}
