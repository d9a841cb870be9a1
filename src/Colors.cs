/*
 * Returns a colour from a fixed eight-entry palette by index, with a caller-chosen alpha.
 */
using UnityEngine;

public class Colors
{
    static readonly Color[] colors =
    {
        new Color(0.16f,0.30f,0.61f),
        new Color(0.14f,0.34f,0.13f),
        new Color(0.36f,0.36f,0.36f),
        new Color(0.40f,0.34f,0.14f),
        new Color(0.10f,0.10f,0.10f),
        new Color(0.15f,0.35f,0.35f),
        new Color(0.43f,0.14f,0.44f),
        new Color(0.37f,0.10f,0.10f)
    };

    public static Color GetColor(int id, float a = 1f)
    {
        Color color;

        // An id of 8 or more gives Color.clear, which is transparent black.
        if (colors.Length > 0 && id < colors.Length)
        {
            color = colors[id];
        }
        else
        {
            color = Color.clear;
        }

        // The requested alpha replaces the palette alpha even for the clear fallback. For example,
        // GetColor(0, 0.5f) is the first blue at half opacity.
        color.a = a;
        return color;
    }
}
