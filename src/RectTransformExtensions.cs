/*
 * Shorthand for a UI RectTransform: reading and hit-testing the mouse in its local space, and
 * getting or setting anchoredPosition and sizeDelta one axis at a time. Single-axis setters copy
 * the Vector2 struct, change one component and write it back, and return the RectTransform so
 * calls chain, as in rt.X(10).Y(20).
 */
using UnityEngine;

public static class RectTransformExtensions
{
    /// <summary>
    /// Maps Input.mousePosition through Camera.main into the rect's local space, where (0,0) is the
    /// pivot.
    /// </summary>
    public static Vector2 LocalMousePosition(this RectTransform rectTransform)
    {
        Vector2 localCursor;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            rectTransform, Input.mousePosition, Camera.main, out localCursor);

        return localCursor;
    }

    /// <summary>
    /// Tests in the same local space as rect: with a centered pivot and size 100x50 the rect spans
    /// -50..50 by -25..25, so a local cursor at (40,10) is inside.
    /// </summary>
    public static bool IsContainsMousePoint(this RectTransform rectTransform)
    {
        return rectTransform.rect.Contains(rectTransform.LocalMousePosition());
    }

    public static RectTransform X(this RectTransform rectTransform, float x)
    {
        var pos = rectTransform.anchoredPosition;
        pos.x = x;
        rectTransform.anchoredPosition = pos;
        return rectTransform;
    }

    public static float X(this RectTransform rectTransform)
    {
        return rectTransform.anchoredPosition.x;
    }

    public static RectTransform Y(this RectTransform rectTransform, float y)
    {
        var pos = rectTransform.anchoredPosition;
        pos.y = y;
        rectTransform.anchoredPosition = pos;
        return rectTransform;
    }

    public static float Y(this RectTransform rectTransform)
    {
        return rectTransform.anchoredPosition.y;
    }

    /// <summary>
    /// Sets both axes at once and returns nothing, so it cannot start a chain.
    /// </summary>
    public static void Position(this RectTransform rectTransform, float x, float y)
    {
        var rect = rectTransform.anchoredPosition;
        rect.x = x;
        rect.y = y;
        rectTransform.anchoredPosition = rect;
    }

    public static Vector2 Position(this RectTransform rectTransform)
    {
        return rectTransform.anchoredPosition;
    }

    /// <summary>
    /// Offsets rather than replaces: with x at 30, AddX(-10) leaves 20.
    /// </summary>
    public static RectTransform AddX(this RectTransform rectTransform, float x)
    {
        var pos = rectTransform.anchoredPosition;
        pos.x += x;
        rectTransform.anchoredPosition = pos;
        return rectTransform;
    }

    public static RectTransform AddY(this RectTransform rectTransform, float y)
    {
        var pos = rectTransform.anchoredPosition;
        pos.y += y;
        rectTransform.anchoredPosition = pos;
        return rectTransform;
    }

    /// <summary>
    /// sizeDelta.x is the real width only when the left and right anchors coincide; with stretched
    /// anchors it is the amount added to the anchor span.
    /// </summary>
    public static float Width(this RectTransform rectTransform)
    {
        return rectTransform.sizeDelta.x;
    }

    public static RectTransform Width(this RectTransform rectTransform, float x)
    {
        var pos = rectTransform.sizeDelta;
        pos.x = x;
        rectTransform.sizeDelta = pos;
        return rectTransform;
    }

    public static float Height(this RectTransform rectTransform)
    {
        return rectTransform.sizeDelta.y;
    }

    public static RectTransform Height(this RectTransform rectTransform, float y)
    {
        var pos = rectTransform.sizeDelta;
        pos.y = y;
        rectTransform.sizeDelta = pos;
        return rectTransform;
    }

    public static Vector2 Size(this RectTransform rectTransform)
    {
        return rectTransform.sizeDelta;
    }
}
