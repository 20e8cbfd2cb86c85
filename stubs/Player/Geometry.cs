/*
 * Stand-in for the display and the event system's raycaster: where objects are in root canvas
 * space (origin at its centre, what Input.mousePosition takes), the draw order of the canvas
 * (children after their parents, later siblings on top), and which graphic is on top at a point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OneLinePlayer
{
    public static class Geometry
    {
        /// <summary>
        /// Every object of the canvas that is active in the hierarchy, in draw order.
        /// </summary>
        public static IEnumerable<GameObject> DrawOrder(GameObject root)
        {
            if (root.activeInHierarchy)
            {
                yield return root;
                foreach (Transform child in root.transform)
                {
                    foreach (var go in DrawOrder(child.gameObject))
                    {
                        yield return go;
                    }
                }
            }
        }

        public static string PathOf(GameObject go)
        {
            var path = go.name;
            for (var t = go.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            return path;
        }

        private static Transform RootOf(Transform t)
        {
            while (t.parent != null)
            {
                t = t.parent;
            }
            return t;
        }

        /// <summary>
        /// A point of parent's local space in root canvas space, rounded to 0.1.
        /// </summary>
        public static Vector2 CanvasPosition(Transform parent, Vector2 local)
        {
            Vector2 p = RootOf(parent).InverseTransformPoint(parent.TransformPoint(local));
            return new Vector2((float)Math.Round(p.x, 1), (float)Math.Round(p.y, 1));
        }

        /// <summary>
        /// The topmost object whose graphic takes a raycast at this canvas point, or null.
        /// </summary>
        public static GameObject TopHit(GameObject root, Vector2 point)
        {
            GameObject top = null;
            var world = root.transform.TransformPoint(point);
            foreach (var go in DrawOrder(root))
            {
                var graphic = go.GetComponent<Graphic>();
                var rect = go.transform as RectTransform;
                if (graphic != null && graphic.enabled && graphic.raycastTarget && rect != null && rect.lossyScale.x != 0 && rect.lossyScale.y != 0
                    && rect.rect.Contains(rect.InverseTransformPoint(world)))
                {
                    top = go;
                }
            }
            return top;
        }
    }
}
