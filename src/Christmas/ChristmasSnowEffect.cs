/*
 * Shows this snow object only if the Christmas flag is set at Awake.
 */
using UnityEngine;


public class ChristmasSnowEffect : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActive(ChristmasEventManager.IsEventActivated);
    }
}
