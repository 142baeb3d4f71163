/*
 * Builds one sprite child per entry of spriteArray at wake-up, tracks the highest top edge among
 * them in topPosition, and on each Shake call may switch one idle child to vibrating.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundBarricadeController : BlMonoBehaviourObject
{
    public Sprite[]                                       spriteArray;

    List<BackgroundBarricadeSubPartController>      subPartControllerList = new List<BackgroundBarricadeSubPartController> ();


    public float topPosition
    {
        get;
        private set;
    }


    protected override void OnAwake()
    {
        // Start far below any real edge so the first sub-part always replaces this value.
        topPosition = - 10000.0f;

        for ( int i = 0; i < spriteArray.Length; ++ i )
        {
            GameObject subPartGameObject = new GameObject ();

            SpriteRenderer subPartSpriteRenderer = subPartGameObject.AddComponent< SpriteRenderer > ();
            BackgroundBarricadeSubPartController subPartController = subPartGameObject.AddComponent< BackgroundBarricadeSubPartController > ();

            // Because SetParent below passes false, this offset is kept as the position relative
            // to the barricade.
            subPartGameObject.transform.localPosition = BlVector2Helper.Create ( 0.0f, - 2.4f );
            subPartSpriteRenderer.sortingLayerName = "Background Barricade";
            subPartSpriteRenderer.sprite = spriteArray [ i ];
            subPartGameObject.transform.SetParent ( gameObject.transform, false );
            
            subPartControllerList.Add ( subPartController );

            // Keeps the highest top edge seen so far: with an unscaled parent at y 0 and a sprite
            // height of 2, the top is -2.4 + 1 = -1.4.
            if ( subPartGameObject.transform.position.y + ( subPartSpriteRenderer.sprite.SizeHeight () / 2.0f ) > topPosition )
            {
                topPosition = subPartGameObject.transform.position.y + ( subPartSpriteRenderer.sprite.SizeHeight () / 2.0f );
            }
        }
    }

    protected override void OnRelease()
    {
    }


    public void Shake()
    {
        if ( BlRandomHelper.RollDice ( 100 ) < 70 )
        {
            bool isShakable = true;

            // Despite its name, isShakable ends up false when at least one sub-part is still
            // Normal.
            for ( int subPartIndex = 0, subPartCount = subPartControllerList.Count; subPartIndex < subPartCount; ++ subPartIndex )
            {
                if ( subPartControllerList[ subPartIndex ].State == BackgroundBarricadeSubPartController._State.Normal )
                {
                    isShakable = false;

                    break;
                }
            }

            if ( isShakable == false )
            {
                BackgroundBarricadeSubPartController shakableSubPart;
                
                // This loop can end because the scan above found at least one Normal sub-part.
                for ( ; ; )
                {
                    shakableSubPart = subPartControllerList.GetRandomItem ();

                    if ( shakableSubPart.State == BackgroundBarricadeSubPartController._State.Normal )
                    {
                        shakableSubPart.State = BackgroundBarricadeSubPartController._State.Vibrating;

                        break;
                    }
                }
            }
        }
    }
}
