using UnityEngine;

/// <summary>
/// BigDouble 연산 구조체
/// double 형이 오버플로우 하는것을 감지하여 제어하는 구조체
/// </summary>
public struct BigDouble
{
	/// <summary> 오버플로우 판정 기준값 </summary>
	public static double overflowValue = 1e+304;

	public override string ToString ()
	{
		
		return null;
	}

	/// <summary> 더하기 </summary>
	public static BigDouble operator+ ( BigDouble a, BigDouble b )
	{
		// 지수값을 더함
		a.up_count += b.up_count;

		a.amount += b.amount;
		
		if ( a.amount > overflowValue )
		{
			a.up_count += (int)( a.amount / overflowValue );
			a.amount %= overflowValue;
		}

		return a;
	}
	/// <summary> 더하기 ( double형 아규먼트 ) </summary>
	public static BigDouble operator+ ( BigDouble a, double b )
	{
		double newAmount = a.amount + b;

		if ( newAmount > overflowValue )
		{
			a.up_count += (int)( newAmount / overflowValue );
			newAmount %= overflowValue;
		}

		a.amount = newAmount;

		return a;
	}

	public static BigDouble operator- ( BigDouble a, BigDouble b )
	{

		return a;
	}

	public static BigDouble operator- ( BigDouble a, double b )
	{
		
		return a;
	}

	/// <summary>지수 값</summary>
	private int up_count;
	/// <summary>가수로 표시되는 값</summary>
	private double amount;
}
