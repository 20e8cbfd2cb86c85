/*
 * Stands in for UnityEngine.RemoteSettings. There is no remote config here: no update ever
 * arrives and every value read is the caller's default.
 */
using System;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public static event Action Updated;

        public static int GetInt(string key, int defaultValue)
        {
            return defaultValue;
        }
    }
}
