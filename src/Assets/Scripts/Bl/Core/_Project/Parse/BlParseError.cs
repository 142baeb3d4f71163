/*
 * Collects parse exceptions as BlParseError entries and later delivers them grouped by the
 * BlParseEventHandler that registered them. RegistErrors may be called from several threads;
 * SendErrorsToEventHandler drains the shared list under the same lock. Handlers receive their
 * errors in order of first appearance.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 오류핸들러 에서 처리해야될 오류를 구분하는 클래스
/// </summary>
public class BlParseError
{
    public BlParseEventHandler eventHandler;
    public string message;
    /// <summary>
    /// Falls back to OtherCause when the exception is not a Parse.ParseException.
    /// </summary>
    public Parse.ParseException.ErrorCode code;

	public BlParseError()
	{
	}
}

/// <summary>
/// 오류핸들러 에서 처리해야될 오류들을 저장, 처리하는 클래스
/// </summary>
public class BlParseErrorHandler
{
    private List<BlParseError> errorList = new List<BlParseError>();
    /// <summary>
    /// Guards errorList across RegistErrors and SendErrorsToEventHandler.
    /// </summary>
    private object errorListLock = new object();
  
    public BlParseErrorHandler()
    {
        errorList = new List<BlParseError>();
        errorListLock = new object();
    }
    
    public void SendErrorsToEventHandler()
    {
        lock (errorListLock)
        {
            // For [A1, B1, A2], handler A gets [A1, A2] and then B gets [B1]. The --i steps back
            // after each removal, so no entry is skipped. Callbacks run while the lock is held, so
            // other threads registering errors wait until delivery ends.
            while( errorList.Count > 0 )
            {
                List<BlParseError> sendingErrorList = new List<BlParseError>();
                sendingErrorList.Add( errorList.FirstItem() );
                errorList.RemoveFirstItem();
                for (int i = 0; i < errorList.Count; ++i)
                {
                    BlParseError item = errorList[i];
                    if (item.eventHandler == sendingErrorList[0].eventHandler)
                    {
                        sendingErrorList.Add(item);
                        errorList.RemoveAt(i);
                        --i;
                        
                    }
                }
                sendingErrorList.FirstItem().eventHandler.ParseEventHandlerErrorOccured( sendingErrorList );
            }
            
            errorList.Clear();
        }
    }

    public void RegistErrors( BlParseEventHandler eventHandler,   System.Collections.ObjectModel.ReadOnlyCollection<System.Exception> exceptions )
    {
        List<BlParseError> newErrorList = new List<BlParseError>();
        //오류에 대한 설명을 리스트로 보낸다.
        foreach (System.Exception e in exceptions)
        {
            Parse.ParseException ex = e as Parse.ParseException;

            BlParseError pError = new BlParseError();

            pError.eventHandler = eventHandler;
            pError.message = e.Message;
            pError.code = ex != null ? ex.Code : Parse.ParseException.ErrorCode.OtherCause;
            newErrorList.Add( pError ); //생성항 리스트에 아이템 추가.
        }

        // Entries are built outside the lock, which is held only while the new batch goes into
        // errorList.
        lock (errorListLock)
        {
            errorList.Add( newErrorList ); //오류 리스트에 아이템 추가.
        }
        
    }
}
