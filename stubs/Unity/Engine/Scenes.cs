/*
 * Stands in for the namespaces UnityEngine.SceneManagement and UnityEngine.iOS, which the scripts
 * import without calling anything in them.
 */
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}

namespace UnityEngine.iOS
{
    public static class Device
    {
    }
}
