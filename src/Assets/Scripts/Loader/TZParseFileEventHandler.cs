/*
 * Adapts the BlParseEventHandler callbacks to two assignable delegates, so each loader routes a
 * request's find results and errors to its own methods; the initialization event is ignored.
 */
using System.Collections.Generic;

public class TZParseFileEventHandler : BlParseEventHandler {
    // Protocol
    public delegate void RequestFindObjectCallback(List<BlParseObject> parseObjectList);
    public RequestFindObjectCallback requestFindObjectCallback;

    public delegate void RequestErrorObjectCallback(List<BlParseError> parseObjectList);
    public RequestErrorObjectCallback requestErrorOccuredCallback;

    public void ParseEventHandlerInitialized()
    {
    }
    public void ParseEventHandlerErrorOccured(List<BlParseError> errorList)
    {
        // Both delegates must be assigned before a request completes, since invoking an unassigned
        // delegate throws NullReferenceException.
        requestErrorOccuredCallback(errorList);
    }
    public void ParseEventHandlerFindingCompleted(List<BlParseObject> parseObjectList)
    {
        requestFindObjectCallback(parseObjectList);
    }
}
