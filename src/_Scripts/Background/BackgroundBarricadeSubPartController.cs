/*
 * Animates one barricade piece and the dust it throws up. Assigning Vibrating to State starts a
 * 0.5 s shake and takes 5 to 9 dust objects from the pooled manager. Each OnUpdate then moves the
 * piece down in a repeating sawtooth and advances every dust object. Finished dust is returned to
 * the pool. The piece drops back to Normal once time is up and no dust is left. Assigning Normal
 * snaps the piece to its resting y and returns any remaining dust to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundBarricadeSubPartController : BlMonoBehaviourObject
{
    public enum _State
    {
        Normal,
        Vibrating,
    }

    _State                                  _state;

    float                                   playTime;
    float                                   runTime;
    float                                   power;
    /// <summary>
    /// Resting local y of the piece; every position this class sets is measured from it.
    /// </summary>
    float                                   relativePositionY = -2.4f;
    

    List<BackgroundDustController>          dustControllerList = new List<BackgroundDustController>();
    

    public _State State
    {
        get
        {
            return _state;
        }
        set
        {
            _state = value;

            switch ( _state )
            {
                case _State.Normal:
                    transform.localPosition = BlVector2Helper.Create ( 0.0f, relativePositionY );

                    ReturnMemoryPoolDust ();
                    break;

                case _State.Vibrating:
                    // runTime counts down in OnUpdate while playTime stays fixed, so their
                    // difference is the elapsed shake time.
                    playTime = 0.5f;
                    runTime = playTime;
                    power = Random.Range ( 0.1f, 0.2f );


                    // The integer overload of Random.Range excludes its maximum, so this yields 5
                    // to 9 dust objects.
                    int dustCount = Random.Range ( 5, 10 );

                    while ( dustCount > 0 )
                    {
                        GameObject dustPrefab = BlSingleton< BackgroundMemoryPoolManager >.Instance.DustRequest ();
                        BackgroundDustController dustController = new BackgroundDustController ();


                        BlRect2D rectWorldCoordinate = BlScreenCoordinate2D.RectWorldCoordinate ();

                        // Dust x falls between 0.8 times the screen rect's left and right world
                        // coordinates, at a fixed world y of -3.0.
                        dustPrefab.transform.position = BlVector2Helper.Create ( Random.Range ( rectWorldCoordinate.Left () * 0.8f, rectWorldCoordinate.Right () * 0.8f ), - 3.0f );
                        dustController.Initialize ( dustPrefab, Random.Range ( 0.1f, 0.5f ) );

                        dustControllerList.Add ( dustController );


                        -- dustCount;
                    }
                    break;
            }
        }
    }




	protected override void OnAwake()
    {
        _state = _State.Normal;
    }

	protected override void OnRelease()
    {
    }

    /// <summary>
    /// Lets the owner return all live dust to the pool without touching state or position.
    /// </summary>
    public void ReturnMemoryPool()
    {
        ReturnMemoryPoolDust ();
    }

    void ReturnMemoryPoolDust()
    {
        for ( int i = 0, dustControllerListCount = dustControllerList.Count; i < dustControllerListCount; ++ i )
        {
            dustControllerList[ i ].ReturnMemory ();
        }

        // Clearing after the returns keeps a later update or Normal transition from returning the
        // same dust twice.
        dustControllerList.Clear ();
    }


    protected override void OnUpdate()
    {
        switch ( _state )
        {
            case _State.Normal:
                break;

            case _State.Vibrating:
                runTime -= Time.deltaTime;

                // Both conditions are needed, so the shake outlasts 0.5 s for as long as any dust
                // is still playing.
                if ( runTime <= 0.0f && dustControllerList.Count == 0 )
                {
                    State = _State.Normal;
                }
                else
                {
                    // Elapsed time modulo 0.25 makes a sawtooth with two dips per shake; e.g.
                    // elapsed 0.3 gives 0.05, and with power 0.15 the piece sits 0.0075 below
                    // rest.
                    float remainTime = ( playTime - runTime ) % ( playTime / 2.0f );
                    
                    transform.localPosition = BlVector2Helper.Create ( 0.0f, relativePositionY - remainTime * power );
                }


                for ( int i = 0; i < dustControllerList.Count; ++ i )
                {
                    BackgroundDustController dustController = dustControllerList[ i ];

                    dustController.OnUpdate ();

                    if ( dustController.Finished () == true )
                    {
                        dustController.ReturnMemory ();

                        dustControllerList.Remove ( dustController );
                        
                        // Remove shifts the next element into this slot, so the index steps back
                        // to avoid skipping it.
                        -- i;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Pause and resume are only forwarded to the dust; the piece's own timer already stops because
    /// OnUpdate is not running.
    /// </summary>
    protected override void OnUpdatePause()
    {
        for ( int i = 0, dustControllerListCount = dustControllerList.Count; i < dustControllerListCount; ++ i )
        {
            dustControllerList[ i ].OnUpdateStop ();
        }
    }

    protected override void OnUpdateResume()
    {
        for ( int i = 0, dustControllerListCount = dustControllerList.Count; i < dustControllerListCount; ++ i )
        {
            dustControllerList[ i ].OnUpdateResume ();
        }
    }
}
