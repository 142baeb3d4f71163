/*
 * Holds one trophy level's value, exponent and reward factor for a single category. The properties
 * are set only by the constructor, and Log writes them out through the strb builder.
 */
using UnityEngine;

public class GNBDataTableTrophyRecord 
{
	public GNBDataTableTrophyRecord( int _level, double _value, int _exponent, int _rewardFactor )
	{
		level				= _level;
		value				= _value;
		exponent			= _exponent;
		rewardFactor			= _rewardFactor;
	}

	public void Log()
	{
		strb.Set( "class GNBDataTableTrophyRecord log : level:" ).Append( level )
		    .Append( ", value:"				).Append( value )
		    .Append( ", exponent:"			).Append( exponent )
		    .Append( ", rewardFactor:"			).Append( rewardFactor )
		    .Debug();
	}

	public int level { get; private set; }
	public double value { get; private set; }
	public int exponent { get; private set; }
	public int rewardFactor { get; private set; }
}
