/*
 * Holds three inspector-set float limits measured from the center and from the bottom; contains no
 * logic.
 */
using UnityEngine;

public class BackgroundScriptData : MonoBehaviour
{
    public float zombieLimitPositionLeftFromCenter;
    public float zombieLimitPositionRightFromCenter;
    public float zombieLimitPositionFromBottom;
}
