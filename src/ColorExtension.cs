/*
 * Copies a Unity Color, optionally replacing its alpha, by building it through BlColorHelper.
 */
using UnityEngine;

public static class BlColorExtension {
    public static Color Clone( this Color thisColor ) {
        return BlColorHelper.Create(thisColor);
    }

    public static Color Clone( this Color thisColor, float alpha ) {
        var color = BlColorHelper.Create(thisColor);
        color.a = alpha;
        return color;
    }

    public static void Log( this Color thisColor ) {
    }

    public static void Log( this Color thisColor, string tag ) {
    }

}
