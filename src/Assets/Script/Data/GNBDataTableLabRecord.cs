/*
 * Holds one lab research level: a value truncated to two decimals, its exponent, and a gold cost
 * with its own exponent. The chaining constructor also stores accumulatedValue, the running sum of
 * value × 10^valueExponent over this level and every earlier level linked through previousRecord.
 * ValueFinal gives this level's amount alone.
 */
using UnityEngine;

public class GNBDataTableLabRecord 
{
	public GNBDataTableLabRecord( int _level, float _value, float _valueExponent, float _requiredGoldAmount, float _requiredGoldAmountExponent )
	{
		level					= _level;

		// The cast truncates toward zero, so 1.239 becomes (int)123.9 = 123 and then 1.23; a
		// negative value such as -1.239 becomes -1.23.
		int intValue	= (int)( _value * 100d );
		value			= intValue / 100d;

		valueExponent			= _valueExponent;

		requiredGoldAmount		= _requiredGoldAmount;
		requiredGoldAmountExponent	= _requiredGoldAmountExponent;

		// This constructor never accumulates, so accumulatedValue stays 0.
		accumulatedValue		= 0;
	}

	// 이전값의 총합을 구할 필요가 있을때 사용하는 생성자.
	public GNBDataTableLabRecord( int _level, float _value, float _valueExponent, float _requiredGoldAmount, float _requiredGoldAmountExponent, GNBDataTableLabRecord previousRecord )
	{
		level					= _level;

		int intValue	= (int)( _value * 100d );
		value			= intValue / 100d;

		valueExponent			= _valueExponent;

		requiredGoldAmount		= _requiredGoldAmount;
		requiredGoldAmountExponent	= _requiredGoldAmountExponent;

		// For example, a previous total of 150 plus value 2.5 with exponent 2 gives 150 + 250 =
		// 400; the first record in a chain starts from its own amount.
		if ( null != previousRecord )
		{
			accumulatedValue		= previousRecord.accumulatedValue + value * BlMath.Pow( 10d, valueExponent );
		}
		else
		{
			accumulatedValue		= value * BlMath.Pow( 10d, valueExponent );
		}
	}


	public void Log()
	{
		strb.Set( "class GNBDataTableLabRecord log : level:" ).Append( level )
		    .Append( ", value:"				).Append( value )
		    .Append( ", valueExponent:"			).Append( valueExponent )
		    .Append( ", requiredGoldAmount:"		).Append( requiredGoldAmount )
		    .Append( ", requiredGoldAmountExponent:"	).Append( requiredGoldAmountExponent )
		    .Debug();
	}

	public int level { get; private set; }
	public double value { get; private set; }
	public float valueExponent { get; private set; }
	public float requiredGoldAmount { get; private set; }
	public float requiredGoldAmountExponent { get; private set; }
	public double accumulatedValue { get; private set; }

	/// <summary>
	/// For example, value 2.5 with exponent 2 gives 250, without any earlier levels added.
	/// </summary>
	public double ValueFinal() { return value * System.Math.Pow( 10, valueExponent ); }
}
