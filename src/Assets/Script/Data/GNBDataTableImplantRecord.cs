/*
 * Holds one level of one implant category; Log prints every field through strb.
 */
using UnityEngine;

public class GNBDataTableImplantRecord
{
	public GNBDataTableImplantRecord( int _level, double _value, double _attack, double _requiredBioChips )
	{
		level				= _level;
		value				= _value;
		attack				= _attack;
		// Math.Round defaults to banker's rounding, so 12.5 becomes 12 and 13.5 becomes 14.
		requiredBioChips		= (int)System.Math.Round( _requiredBioChips );
	}

	public void Log()
	{
		strb.Set( "class GNBDataTableImplantRecord log : level:" ).Append( level )
		    .Append( ", value:"				).Append( value )
		    .Append( ", attack:"			).Append( attack )
		    .Append( ", requiredBioChips:"		).Append( requiredBioChips )
		    .Debug();
	}

	public int level { get; private set; }
	public double value { get; private set; }
	public double attack { get; private set; }
	public int requiredBioChips { get; private set; }
}
