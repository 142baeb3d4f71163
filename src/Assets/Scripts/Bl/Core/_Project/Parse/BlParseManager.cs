/*
 * Singleton that connects the Parse client to BlParseEventHandler objects. Initialize must run
 * first; until then GenerateNewParseObject returns null and RequestFindParseObject does nothing. A
 * find runs asynchronously, and its continuation only queues results and errors under locks.
 * Update then delivers them: it groups found objects per handler, calls handlers with null when
 * nothing matched, and prunes removal requests. Each BlParseObject is a component on its own
 * GameObject that survives scene loads and is tracked in parseObjectList.
 */
using UnityEngine;
using System.Collections.Generic;


public class BlParseManager : BlSingleton<BlParseManager>
{
    public BlParseEventHandler eventHandler;

    /// <summary>
    /// Each list below is shared between the query continuation and Update, so it is touched only
    /// while its paired lock object is held.
    /// </summary>
    private List<BlParseObject> parseObjectList = new List<BlParseObject>();
    private readonly object parseObjectListLock = new object(); 

    private List<BlParseObject> removeReservedParseObjectList = new List<BlParseObject>();
    private readonly object removeReservedParseObjectListLock = new object(); 

    private List<BlParseObjectGenerationData> foundParseObjectList = new List<BlParseObjectGenerationData>();
    private readonly object foundParseObjectListLock = new object();

    private List<BlParseEventHandler> failFoundParseList = new List<BlParseEventHandler>();
    private readonly object failFoundParseListLock = new object(); 

    private BlParseErrorHandler errorHandler = new BlParseErrorHandler();

    public bool Initialized { get; private set; }

    void Awake()
	{
        Initialized = false;
	}

    /// <summary>
    /// The Parse client is set up, and Initialized is set, before the handler is told, so the
    /// handler's callback can issue requests right away.
    /// </summary>
    public void Initialize( BlParseEventHandler eventHandler, string applicationIdentifier, string dotNetKey )
    {
        // 이렇게 초기화 하면 됩니다.
        Parse.ParseClient.Initialize( applicationIdentifier, dotNetKey );
        
        this.eventHandler = eventHandler;
        this.Initialized = true;
        eventHandler.ParseEventHandlerInitialized();
    }

    void Update()
    {
        // Queued errors are delivered before any results in this frame.
        errorHandler.SendErrorsToEventHandler();

        // 오브젝트 목록 요청결과가 있는 경우 핸들러에게 보낸다.
        lock (foundParseObjectListLock)
        {
            
            // Each pass sends one batch: the first queued entry picks the handler, and every later
            // entry with the same handler joins it. The queue [A1, B1, A2] sends [A1, A2] to A,
            // then [B1] to B.
            while( foundParseObjectList.Count > 0 )
            {
                
                List<BlParseObject> sendingParseObjectList = new List<BlParseObject>();

                //보낼 파스 오브젝트 목록 묶음을 정한다.
                sendingParseObjectList.Add(NewBlParseObject(foundParseObjectList.FirstItem())); //보낼 묶음에 첫번째 아이템 추가
                foundParseObjectList.RemoveFirstItem(); //보낼 묶음에 들어간 첫번째 아이템은 리스트에서 삭제
                for (int i = 0; i < foundParseObjectList.Count; ++i)//첫번째 아이템과 같은 핸들러를 가진 놈을 골라서 추가, 지우기
                {
					BlParseObjectGenerationData item = foundParseObjectList[i];
					if (item.eventHandler == sendingParseObjectList[0].eventHandler)
					{
                        BlParseObject newParseObject = NewBlParseObject(item);
						sendingParseObjectList.Add(newParseObject);
						foundParseObjectList.RemoveAt(i);
						// Stepping i back after RemoveAt keeps the entry that slid into slot i
						// from being skipped.
						--i;
					}
				}

                // 핸들러에게 보냅니다.
                sendingParseObjectList.FirstItem().eventHandler.ParseEventHandlerFindingCompleted(sendingParseObjectList);
            }

			// 초기화
			foundParseObjectList.Clear();
		}

        //예약된 PArseObject중 busy가 풀린 PArseObject만 삭제. 
        lock( removeReservedParseObjectListLock )
        {
            //예약된 PArseObject중 busy가 풀린 PArseObject만 삭제.
            for(int i = 0; i < removeReservedParseObjectList.Count; ++i)
            {
                // Only entries whose busy flag is false leave the reserve list; busy ones stay
                // until a later frame.
                BlParseObject item = removeReservedParseObjectList[i];
                if(item.busy == false)
                {
                    removeReservedParseObjectList.Remove(item);
                    --i;
                }
            }
        }
        
        // 찾기 실패하여 non 파싱 오브젝트 반환 요청결과가 있는 경우 핸들러에게 보낸다.
        lock( failFoundParseListLock )
        {
            // Each queued handler from a find with no matches is called with null, once per queued
            // entry.
            while( failFoundParseList.Count > 0 )
            {
                BlParseEventHandler handler = failFoundParseList.FirstItem();
                handler.ParseEventHandlerFindingCompleted( null );
                failFoundParseList.RemoveFirstItem();
            }
        }
	}

    //BlParseObject 생성 매소드
    private BlParseObject NewBlParseObject( BlParseObjectGenerationData generationData )
    {
        return NewBlParseObject( generationData.eventHandler, generationData.parseObject );
    }
    private BlParseObject NewBlParseObject( BlParseEventHandler eventHandler, Parse.ParseObject parseObject )
    {
		GameObject newObject = new GameObject();
        BlParseObject newParseObject = newObject.AddComponent<BlParseObject>();

        newParseObject.eventHandler = eventHandler;
        newParseObject.parseObject = parseObject;

		// DontDestroyOnLoad keeps the object alive across scene changes.
		DontDestroyOnLoad( newObject );

        lock(parseObjectListLock)
        {
            parseObjectList.Add( newParseObject );
        }

		return newParseObject;
    }


    // 생성된 파싱 오브젝트를 제거 요청할때 쓰는 함수
    public void RemoveParseObject(BlParseObject parseObject)
    {
        // The object is only queued here; Update drops it from the queue once its busy flag is
        // false.
        lock (removeReservedParseObjectListLock)
        {
            removeReservedParseObjectList.Add( parseObject );
        }
    }

    public void RemoveParseObject()
    {
        // Moves every tracked object into the removal queue and empties parseObjectList, taking
        // the removal lock inside the list lock.
        lock (parseObjectListLock)
        {
            while (parseObjectList.Count > 0)
            {
                RemoveParseObject( parseObjectList.FirstItem() );
                parseObjectList.RemoveFirstItem();
            }
        }
    }


    // 없는 오브젝트를 요청할 경우 해당 클라이언트에 non 파싱 오브젝트를 돌려준다.

	// 신규 오브젝트 생성
	public BlParseObject GenerateNewParseObject( BlParseEventHandler eventHandler, string className )
	{
        if (Initialized == false)
        {
            return null;
        }

        // The new ParseObject of the given class is not queried or saved here; it is only wrapped
        // and tracked.
        return NewBlParseObject( eventHandler, new Parse.ParseObject( className ) );
	}
    
    // 오브젝트 찾기
    public void RequestFindParseObject( BlParseEventHandler eventHandler, string className, string key, string value )
    {
        //Initialized 안됐을 시에는 오브젝트 찾기를 진행하지 않는다.
        if (Initialized == false)
        {
            return;
        }

        Parse.ParseQuery<Parse.ParseObject> query = Parse.ParseObject.GetQuery( className )
            .WhereEqualTo( key, value );

        // Handlers are never called from this continuation; it only fills the locked queues that
        // Update drains.
        query.FindAsync().ContinueWith( t =>
        {
            List<BlParseObjectGenerationData> newParseObjectList = new List<BlParseObjectGenerationData>(); //데이터 생성용

			//찾기 실패
            if( t.IsFaulted || t.IsCanceled )
            {
                // Failed finds go to errorHandler, which Update flushes first each frame.
                errorHandler.RegistErrors( eventHandler, t.Exception.InnerExceptions );
            }
			//찾기 성공
			else
			{
                int count = 0;
				IEnumerable<Parse.ParseObject> result = t.Result;
				foreach( Parse.ParseObject item in result )  
				{
					//결과가 있는 경우, 오브젝트 생성 데이터로 수정 후 데이터 만들기
					BlParseObjectGenerationData newData = new BlParseObjectGenerationData(eventHandler, item);
                    // Each result is paired with the requesting handler so that Update can group
                    // results by handler.
                    newParseObjectList.Add(newData);
                    ++count;
				}

                //매치하는 오브젝트를 찾아서 전달
                lock(foundParseObjectListLock)
                {
                    foundParseObjectList.Add(newParseObjectList);
                }
                
                //매치하는 오브젝트가 0개일경우 fail 이벤트 처리.
                if(count == 0)
                {
                    // A find with no matches also queues its handler here, so Update calls it with
                    // null.
                    lock(failFoundParseListLock)
                    {
                        failFoundParseList.Add(eventHandler);
                    }
                }
			}
        }
		);
    }
}
