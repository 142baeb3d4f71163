/*
 * Queues changes to a Parse object and carries them out one at a time from Unity's Update. The
 * public setters and Store only append an action under a lock. Update takes the first action when
 * none is in flight. SetString and SetBinary finish at once, while file upload and Store finish in
 * a ContinueWith callback. Every path ends in RemoveCurrentAction, which drops the action and lets
 * the next one start. Actions run in the order they were added, so field changes queued before
 * Store are included in that save. Async failures are stored in the error handler and forwarded to
 * the event handler on a later Update.
 */
using UnityEngine;
using System.Collections.Generic;
using Parse;
using System.IO;

public class BlParseObject : MonoBehaviour {
	public BlParseObject( BlParseEventHandler eventHandler, ParseObject parseObject ){
		this.eventHandler = eventHandler;
		this.parseObject = parseObject;
	}
	
    public ParseObject parseObject;
    public BlParseEventHandler eventHandler;
    BlParseErrorHandler errorHandler;

    List<BlParseObjectAction> actionList = new List<BlParseObjectAction>();
    /// <summary>
    /// Guards actionList and processingAction, which both Update and the async save callbacks
    /// change.
    /// </summary>
    object actionListLock;
    /// <summary>
    /// True while the first queued action has started but not yet called RemoveCurrentAction; it
    /// stops Update from starting the same action again.
    /// </summary>
    bool processingAction;

    /// <summary>
    /// True while any action is queued or running, and false once the queue is empty after an
    /// Update.
    /// </summary>
    public bool busy { get; private set; }

    // Use this for initialization
    void Awake () {
        errorHandler = new BlParseErrorHandler();

        actionList = new List<BlParseObjectAction>();
        // The lock object is only created here, so AddAction and Update depend on Awake having run
        // first.
        actionListLock = new object();
        processingAction = false;

        busy = false;
    }
	
	// Update is called once per frame
	void Update () {
        // Forwards errors recorded by the save callbacks, so they reach the event handler from
        // Update.
        errorHandler.SendErrorsToEventHandler();

        lock (actionListLock) {
            if(!processingAction && actionList.Count > 0 ){
                // FirstItem is the list extension; the action stays in the list until
                // RemoveCurrentAction removes it.
                var currentAction = actionList.FirstItem();
                switch (currentAction.actionType) {
                    case BlParseObjectAction.ActionType.SetString:
                        processingAction = true;
                        // The synchronous handlers call RemoveCurrentAction while this lock is
                        // still held; C# locks can be re-entered by the same thread, so this does
                        // not block.
                        SetStringProcess(currentAction);
                        break;
                    case BlParseObjectAction.ActionType.SetMemoryStream:
                        processingAction = true;
                        SetMemoryStreamAsFileProcess(currentAction);
                        break;
                    case BlParseObjectAction.ActionType.Store:
                        processingAction = true;
                        StoreProcess(currentAction);
                        break;
                    case BlParseObjectAction.ActionType.SetBinary:
                        processingAction = true;
                        SetBinaryProcess(currentAction);
                        break;
                }

                busy = true;
            }else if (actionList.Count > 0) {
                busy = true;
            } else {
                busy = false;
            }
        }
	}
    
    public void SetString( string key, string value ) {
        AddAction( BlParseObjectAction.ActionType.SetString, key, value );
    }

    public string GetString( string key ) {
        return (string)parseObject[key];
    }

    public void SetMemoryStreamAsFile( string key, MemoryStream memoryStream ) {
        AddAction( BlParseObjectAction.ActionType.SetMemoryStream, key, memoryStream );
    }
    public void SetFile( string key, string filePath ) {
        var memoryStream = BlFileManager.LoadAsMemoryStream( filePath );
        SetMemoryStreamAsFile( key, memoryStream );
    }

    public void SetBinary(string key, MemoryStream memoryStream ) {
        // ToArray copies the stream's bytes when the action is queued, so later writes to the
        // stream do not change what is stored.
        AddAction(BlParseObjectAction.ActionType.SetBinary, key, memoryStream.ToArray());
    }

    public string GetFileUrl(string key) {
        var parseFile = parseObject.Get<ParseFile>(key);
        // Reads the field as a ParseFile and returns its absolute URL.
        return parseFile.Url.AbsoluteUri;
    }

    public byte[] GetBytes(string key) {
        return (byte[])parseObject[key];
    }

    public void Store() {
        // Store has no key or data; the whole object is saved when the action reaches the head of
        // the queue.
        AddAction( BlParseObjectAction.ActionType.Store, null, null );
    }



    void RemoveCurrentAction() {
        lock ( actionListLock ) {
            // Removing the head and clearing processingAction under one lock lets the next Update
            // start the following action.
            actionList.RemoveFirstItem();
            processingAction = false;
        }
    }

    void AddAction(BlParseObjectAction.ActionType actionType, string key, object data) {
        var action = new BlParseObjectAction();
        action.actionType = actionType;
        action.key = key;
        action.data = data;
        
        lock ( actionListLock ) {
            actionList.Add(action);
        }
    }

    void SetStringProcess(BlParseObjectAction action) {
        parseObject[action.key] = action.data;
        RemoveCurrentAction();
    }
    void SetMemoryStreamAsFileProcess(BlParseObjectAction action) {
        // The action key is used both as the uploaded file's name and as the field that receives
        // it.
        var parseFile = new ParseFile( action.key, (MemoryStream)action.data );
        parseFile.SaveAsync().ContinueWith( t => {
            if( t.IsFaulted ) {
                // On failure the field is left unchanged, but the action is still removed so the
                // queue keeps moving.
                errorHandler.RegistErrors( eventHandler, t.Exception.InnerExceptions );
            } else {
                // The field is set only after the upload succeeds, so a later Store saves a
                // reference to an uploaded file.
                parseObject[action.key] = parseFile;
            }
            RemoveCurrentAction();
        });
    }
    void StoreProcess(BlParseObjectAction action) {
        parseObject.SaveAsync().ContinueWith( t => {
            if (t.IsFaulted) {
                errorHandler.RegistErrors(eventHandler, t.Exception.InnerExceptions);
            }
            RemoveCurrentAction();
        });

    }

    void SetBinaryProcess(BlParseObjectAction action) {
        parseObject[action.key] = action.data;
        RemoveCurrentAction();
    }
}

/// <summary>
/// One queued operation: its kind, the field key, and a payload whose type depends on the kind
/// (string, MemoryStream or byte array).
/// </summary>
public class BlParseObjectAction {
    public enum ActionType {
        None,
        SetString,
        SetMemoryStream,
        Store,
        Finished,
        SetBinary,
    }

    public ActionType actionType;
    public string key;
    public object data;
}
