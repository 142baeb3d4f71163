/*
 * Sets a static flag to true only when the system table's Christmas event value is exactly 1.
 */
using UnityEngine;


public class ChristmasEventManager
{
    public static bool IsEventActivated = false;


    public void CheckEventAvailable()
    {
        if (BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.ChristmasEvent).value == 1)
            IsEventActivated = true;
        else
            IsEventActivated = false;
    }
}
