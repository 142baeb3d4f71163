/*
 * Holds an event handler and a ParseObject together, the same pair BlParseObject's constructor
 * takes.
 */
using UnityEngine;
using Parse;

public class BlParseObjectGenerationData {
	public BlParseObjectGenerationData( BlParseEventHandler eventHandler, ParseObject parseObject )
	{
		this.eventHandler = eventHandler;
		this.parseObject = parseObject;
	}

    public BlParseEventHandler eventHandler;
	public ParseObject parseObject;
}
