/*
 * Tracks the bodies touching a wall and reports ongoing contact. It records a Collision2D on entry
 * when UpdateValid() allows. Each frame it drops entries that no longer touch the wall's collider
 * and raises one Stay event if any remain. It does nothing unless a Rigidbody2D was present when
 * it woke.
 */
using UnityEngine;
using System.Collections.Generic;


public class BackgroundInvisibleWallController : BlMonoBehaviourObject
{
    public delegate void CollisionEventHandler(BackgroundInvisibleWallController sender, CollisionEvent collisionEvent);


    public enum CollisionEvent
    {
        Enter,
        Stay,
        Exit,
    }


    private List<Collision2D> collisionList = new List<Collision2D>();


    /// <summary>
    /// BackgroundController subscribes its handler here.
    /// </summary>
    public CollisionEventHandler CollisionEventReceiver;
    public int collisionCount;

    private Collider2D wallCollider;


    protected override void OnAwake()
    {
        // The collider is cached only when a Rigidbody2D is present at Awake; a null collider
        // disables OnUpdate.
        if (GetComponent<Rigidbody2D>() != null)
        {
            wallCollider = GetComponent<Collider2D>();
        }
        else
        {
            wallCollider = null;
        }
    }


    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (UpdateValid() == false)
        {
            return;
        }


        collisionList.AddIfDoesNotContain(coll);
    }


    private void OnCollisionStay2D(Collision2D coll)
    {
        if (UpdateValid() == false)
        {
            return;
        }
    }


    private void OnCollisionExit2D(Collision2D coll)
    {
        if (UpdateValid() == false)
        {
            return;
        }
    }


    protected override void OnUpdate()
    {
        if (wallCollider == null)
        {
            return;
        }


        bool touching = false;


        for (int i = 0; i < collisionList.Count; ++i)
        {
            Collision2D collsion = collisionList[i];


            if (collsion.collider.IsTouching(wallCollider))
            {
                touching = true;
            }
            else
            {
                // Stepping i back keeps the element that shifts into slot i from being skipped;
                // from [A, B] with A gone, B is then checked at index 0.
                collisionList.RemoveAt(i);
                --i;
            }
        }


        // Exactly one Stay event per frame, however many bodies are still touching.
        if (touching == true)
        {
            CollisionEventReceiver(this, CollisionEvent.Stay);
        }
    }
}
