/*
 * Stands in for the SocialConnector plugin, which hands a text to the device's share sheet. No
 * share sheet exists here: the text is printed.
 */
using UnityEngine;

namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text)
        {
            StandInLog.Write("share", text);
        }
    }
}
