/*
 * Declares an empty MonoBehaviour component with no fields, state or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemBackgroundCellData : MonoBehaviour
{
}
