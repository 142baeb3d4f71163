/*
 * Holds one local-notification row (identifier, event type, check time, string name). Its
 * properties can only be set by the constructor. Log prints the four values through the strb
 * builder.
 */
using UnityEngine;

public class NotificationDataTableRecord 
{
	public NotificationDataTableRecord( int _identifier, int _eventType, double _checkTime, string _matchingStringName )
	{
		identifier				= _identifier;
		eventType				= _eventType;
		checkTime				= _checkTime;
		matchingStringName			= _matchingStringName;
	}

	public void Log()
	{
		strb.Set( "class NotificationDataTableRecord log : m_identifier:" ).Append( identifier )
			    .Append( ", eventType:"		).Append( eventType )
			    .Append( ", checkTime:"		).Append( checkTime )
			    .Append( ", matchingStringName:"		).Append( matchingStringName )
			    .Debug();
	}

	public int identifier { get; private set; }
	public int eventType { get; private set; }
	public double checkTime { get; private set; }
	public string matchingStringName { get; private set; }
}
