/*
 * Base component for settings panels: empty level enter and exit hooks that take a BlMemoryStream,
 * plus a flag hidden from the Inspector.
 */
using UnityEngine;

public class UISettingInterface : MonoBehaviour
{
    [HideInInspector]
    public bool buttonInteractable = true;

    public virtual void OnLevelEnter(BlMemoryStream memoryStream)
    {
    }

    public virtual void OnLevelExit(BlMemoryStream memoryStream)
    {
    }
}
