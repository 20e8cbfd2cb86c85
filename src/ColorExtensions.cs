/*
 * Writes a colour as an HTML hex string, #RRGGBB, each channel clamped to 0..1 and rounded to a
 * byte; alpha is left out.
 */
using System;
using UnityEngine;

public static class ColorExtensions
{
    public static string ToHexString(this Color color)
    {
        return string.Format("#{0:X2}{1:X2}{2:X2}", ToByte(color.r), ToByte(color.g), ToByte(color.b));
    }

    static int ToByte(float value)
    {
        return (int)Math.Round(Math.Clamp(value, 0f, 1f) * 255f);
    }
}
