/*
 * Thin wrappers over UnityEngine.Random.
 */
using UnityEngine;

public class BlRandomHelper
{
    //////////////////////////////////////////////////
    //Public
    //////////////////////////////////////////////////
    public static int RollDice(int maxValue)
    {
        // The integer Range excludes the maximum, so RollDice(6) gives 0 to 5.
        return UnityEngine.Random.Range(0, maxValue);
    }

    public static Vector2 Random(Vector2 vector)
    {
        // Each component is drawn between 0 and the matching component of the vector, both ends
        // included.
        return BlVector2Helper.Create(UnityEngine.Random.Range(0f, vector.x), UnityEngine.Random.Range(0f, vector.y));
    }

    public static float Random(float value1, float value2)
    {
        // The bounds are put in order before calling Range; equal bounds return value1 without a
        // draw.
        if (value1 > value2)
            return UnityEngine.Random.Range(value2, value1);
        else if (value1 < value2)
            return UnityEngine.Random.Range(value1, value2);

        return value1;
    }
}
