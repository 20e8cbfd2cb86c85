/// <summary>
/// Changes only a UI Image's alpha by copying its Color struct, editing a, and assigning it back.
/// </summary>
public static class ImageExtensions
{
    public static void SetAlpha(this UnityEngine.UI.Image image, float a)
    {
        UnityEngine.Color color = image.color;
        color.a = a;
        image.color = color;
    }
}
