/*
 * Converts a DroneController.Present value to its underlying integer with a plain cast.
 */
using UnityEngine;

public static class DroneControllerPresentExtension
{
    public static int ToInt(this DroneController.Present present)
    {
        return (int)present;
    }
}
