/*
 * Offers a static test of whether a position falls inside a RectTransform's rectangle after that
 * rectangle is scaled by a factor.
 */
using UnityEngine;

// UI 강제 해상도 맞추기
public class UIResolution : MonoBehaviour {
    public static bool CheckPositionInRect( RectTransform rectTransform, float rectScaleFactor, Vector3 position )
    {
        float checkWidth        = rectTransform.rect.width * rectScaleFactor;
        float checkHeight       = rectTransform.rect.height * rectScaleFactor;

        // The distance from rectTransform.position is doubled, so the rectangle is treated as
        // centered there. For example, a 200x100 rectangle centered at (500,300) contains
        // (590,320).
        float touchWidth = Mathf.Abs( rectTransform.position.x - position.x ) * 2.0f;
        float touchHeight = Mathf.Abs( rectTransform.position.y - position.y ) * 2.0f;

        bool bInRect = true;
        if( touchWidth > checkWidth || touchHeight > checkHeight )
        {
            bInRect = false;
        }

        return bInRect;
    }
}
