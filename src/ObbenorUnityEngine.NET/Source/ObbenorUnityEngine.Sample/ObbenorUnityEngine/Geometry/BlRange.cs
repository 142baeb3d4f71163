/*
 * Axis-aligned bounds that grow to include each applied point, with Middle giving their centre.
 */
using System.Collections.Generic;
using UnityEngine;

public struct BlRange : BlLogger
{
    //////////////////////////////////////////////////
    //Public
    //////////////////////////////////////////////////
    public Vector3 min;
    public Vector3 max;

    /// <summary>
    /// Each axis is widened separately. Starting from the default zero vectors, the origin always
    /// stays inside.
    /// </summary>
    public void Apply(Vector3 newValue)
    {
        if (newValue.x < min.x) min.x = newValue.x;
        if (newValue.x > max.x) max.x = newValue.x;

        if (newValue.y < min.y) min.y = newValue.y;
        if (newValue.y > max.y) max.y = newValue.y;

        if (newValue.z < min.z) min.z = newValue.z;
        if (newValue.z > max.z) max.z = newValue.z;
    }

    public void ApplyObjectPositionList<T>(List<T> objectList) where T : MonoBehaviour
    {
        for (int i = 0, iMax = objectList.Count; i < iMax; ++i)
        {
            Apply(objectList[i].transform.position);
        }
    }

    /// <summary>
    /// Centre of the box; for example, min (0, 0, 0) and max (4, 2, 0) give (2, 1, 0).
    /// </summary>
    public Vector3 Middle()
    {
        return (min + max) / 2.0f;
    }

    public void Log() {}
}
