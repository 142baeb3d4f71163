/*
 * Callbacks for parse initialization, finished searches returning found objects, and reported
 * errors.
 */
using System.Collections.Generic;

public interface BlParseEventHandler
{
	void ParseEventHandlerInitialized();

	// 찾지 못하면 null.
	void ParseEventHandlerFindingCompleted( List<BlParseObject> parseObjectList );

	void ParseEventHandlerErrorOccured( List<BlParseError> errorList );
}
