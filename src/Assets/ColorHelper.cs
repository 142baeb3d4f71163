/*
 * Builds Unity Color values from components, with missing alpha defaulting to 1 and no arguments
 * giving opaque white.
 */
using UnityEngine;


public class BlColorHelper {
    public static Color Create( float r, float g, float b, float a ) {
        // Each field of the Color struct is assigned before return, which satisfies C# definite
        // assignment without calling a constructor.
        Color color;

        color.r = r;
        color.g = g;
        color.b = b;
        color.a = a;
        
        return color;
    }

    public static Color Create( float r, float g, float b ) {
        return Create(r, g, b, 1);
    }

    public static Color Create() {
        return Create(1, 1, 1, 1);
    }

    public static Color Create( Color color ) {
        return Create( color.r, color.g, color.b, color.a );
    }
    public static Color Create( Color color, float a ) {
        Color c = color;
        c.a = a;
        return c;
    }
}
