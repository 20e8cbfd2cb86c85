/*
 * Stands in for UnityEngine.SceneManagement (the one loaded scene: its root objects, which the
 * player walks) and the namespace UnityEngine.iOS, which the scripts import without calling
 * anything in it.
 */
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        /// <summary>The scene's parentless objects (prefab assets excluded), oldest first.</summary>
        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            foreach (var go in PlayerLoop.gameObjects)
            {
                if (ReferenceEquals(go.transform.parent, null) && !go.isAsset)
                {
                    roots.Add(go);
                }
            }
            return roots.ToArray();
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene();
        }
    }
}

namespace UnityEngine.iOS
{
    public static class Device
    {
    }
}
