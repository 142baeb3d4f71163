/*
 * Unity component whose only state is one public flag, editable in the Inspector.
 */
using UnityEngine;

public class BackgroundManagerScripData : MonoBehaviour
{
    public bool showCollider;
}
