/*
 * Changes only a UI Text's alpha by copying its Color struct, editing a, and assigning it back.
 */
using UnityEngine.UI;

public static class TextExtensions
{
    public static void SetAlpha(this Text text, float a)
    {
        UnityEngine.Color color = text.color;
        color.a = a;
        text.color = color;
    }
}
