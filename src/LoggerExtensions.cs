/*
 * Adds Log overloads that accept several values and send them to the logger as one comma-separated
 * message, at LogType.Log unless a type is given.
 */
using System.Text;

public static class LoggerExtensions
{
    public static void Log(this UnityEngine.Logger logger, params string[] messages)
    {
        Log(logger, UnityEngine.LogType.Log, messages);
    }

    /// <summary>
    /// String overloads extend the concrete Logger and object overloads extend ILogger, so which
    /// one runs depends on both the receiver's type and the argument types.
    /// </summary>
    public static void Log(this UnityEngine.ILogger logger, params object[] messages)
    {
        Log(logger, UnityEngine.LogType.Log, messages);
    }

    public static void Log(this UnityEngine.Logger logger, UnityEngine.LogType type, params string[] messages)
    {
        logger.Log(type, string.Join(", ", messages));
    }

    public static void Log(
        this UnityEngine.ILogger logger, UnityEngine.LogType type, params object[] messages)
    {
        var stb = new StringBuilder();
        for (int i = 0; i < messages.Length; i++)
        {
            stb.Append(messages[i]);

            // The separator is skipped after the last item, so ("a", 1) becomes "a, 1", the same
            // shape string.Join gives in the string overload.
            if (i < messages.Length - 1)
            {
                stb.Append(", ");
            }
        }

        logger.Log(type, stb.ToString());
    }
}
