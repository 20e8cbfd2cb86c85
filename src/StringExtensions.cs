/// <summary>
/// Returns a new string with the text wrapped in a color tag carrying the given value, or in a bold
/// tag; the input string is unchanged.
/// </summary>
public static class StringExtensions
{
    public static string AppendColorTag(this string text, string colorHex)
    {
        return string.Format("<color={0}>{1}</color>", colorHex, text);
    }

    public static string AppendBoldTag(this string text)
    {
        return string.Format("<b>{0}</b>", text);
    }
}
