/// <summary>
/// Fixed platform flags: IsAndroid always returns true and IsIOS always returns false, whatever
/// device runs the game.
/// </summary>
public class RuntimeHelper
{
    public static bool IsIOS
    {
        get
        {
            return false;
        }
    }

    public static bool IsAndroid
    {
        get
        {
            return true;
        }
    }
}
