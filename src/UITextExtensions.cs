/*
 * Empties a UI Text by assigning string.Empty.
 */
using UnityEngine.UI;

public static class UITextExtensions
{
    public static void Clear(this Text text)
    {
        text.text = string.Empty;
    }
}
