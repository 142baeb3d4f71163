/*
 * Counts the decimal digits of an int, ignoring its sign: 0 gives 1 because the do-while loop runs
 * once, and -305 gives 3.
 */
using UnityEngine;

public static class BlIntExtension
{
    public static int Length(this int thisInt)
    {
        int temp = thisInt;
        int count = 0;

        if (temp < 0)
        {
            temp *= -1;
        }

        do
        {
            count++;
            temp /= 10;
        }
        while (temp > 0);

        return count;
    }

    public static void Log(this int thisInt)
    {
    }

    public static void Log(this int thisInt, string tag)
    {
    }
}
