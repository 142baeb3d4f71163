/*
 * Holds one enzyme pack tier as a value with a separate exponent, which are never combined here;
 * Log prints all three fields.
 */
using UnityEngine;

public class GNBDataTableItemEnzymePackRecord 
{
	public GNBDataTableItemEnzymePackRecord( int _tier, double _value, int _exponent )
	{
		tier				= _tier;
		value				= _value;
		exponent			= _exponent;
	}

	public void Log()
	{
		strb.Set( "class GNBDataTableItemEnzymePackRecord log : tier:" ).Append( tier )
		    .Append( ", value:"				).Append( value )
		    .Append( ", exponent:"			).Append( exponent )
		    .Debug();
	}

	public int tier { get; private set; }
	public double value { get; private set; }
	public int exponent { get; private set; }
}
