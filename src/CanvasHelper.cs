/*
 * The root canvas' size in canvas units: the sizeDelta of the topmost Canvas above any canvas in
 * the scene. Read each time it is asked, so it follows the current scene.
 */
using UnityEngine;

public static class CanvasHelper
{
    public static Vector2 Size
    {
        get
        {
            Transform root = null;
            for (Transform t = Object.FindObjectOfType<Canvas>().transform; t != null; t = t.parent)
            {
                if (t.GetComponent<Canvas>() != null)
                {
                    root = t;
                }
            }

            return ((RectTransform)root).sizeDelta;
        }
    }
}
