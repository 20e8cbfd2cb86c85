/*
 * Thin logging wrappers over UnityEngine.Debug: D logs formatted info, W warnings and E errors,
 * each with object, string and format overloads. Every method is marked Conditional, so the
 * compiler removes calls, including the evaluation of their arguments, unless DEVELOPMENT_BUILD or
 * UNITY_EDITOR is defined where the call is compiled.
 */
using System.Diagnostics;

using StringBuilder = System.Text.StringBuilder;


public static class Log
{
    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void D(string format, params object[] args)
    {
        UnityEngine.Debug.LogFormat(format, args);
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void T(params object[] messages)
    {
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < messages.Length; i++)
        {
            sb.Append(messages[i]);

            // Separators go only between items: T(1, 2) builds "1, 2" with nothing after the last
            // item.
            if (i < messages.Length - 1)
            {
                sb.Append(", ");
            }
        }
        UnityEngine.Debug.Log(sb.ToString());
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void W(object message)
    {
        UnityEngine.Debug.LogWarning(message);
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void W(string message)
    {
        UnityEngine.Debug.LogWarning(message);
    }

    /// <summary>
    /// A call with no extra arguments, such as W("{0}"), resolves to W(string), so the text is
    /// logged as is instead of being formatted.
    /// </summary>
    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void W(string format, params object[] args)
    {
        UnityEngine.Debug.LogWarningFormat(format, args);
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void E(object message)
    {
        UnityEngine.Debug.LogError(message);
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void E(string message)
    {
        UnityEngine.Debug.LogError(message);
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void E(string format, params object[] args)
    {
        UnityEngine.Debug.LogErrorFormat(format, args);
    }
}
