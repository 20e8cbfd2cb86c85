/*
 * Stores booleans in PlayerPrefs as 1 or 0; a missing key, or any stored value other than 1, reads
 * back as false.
 */
using UnityEngine;

public static class PlayerPrefHelper
{
    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key, 0) == 1;
    }
}
