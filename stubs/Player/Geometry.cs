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
            if (root == null || !root.activeInHierarchy)
            {
                yield break;
            }
            yield return root;
            for (int i = 0; i < root.transform.childCount; i++)
            {
                foreach (var go in DrawOrder(root.transform.GetChild(i).gameObject))
                {
                    yield return go;
                }
            }
        }

        public static int DrawIndex(GameObject root, GameObject target)
        {
            int index = 0;
            foreach (var go in DrawOrder(root))
            {
                if (go == target)
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        public static bool IsSelfOrDescendant(GameObject go, GameObject ancestor)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                if (t.gameObject == ancestor)
                {
                    return true;
                }
            }
            return false;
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
        /// A point of t's parent space (t's local position space) in root canvas space.
        /// </summary>
        public static Vector2 CanvasPosition(Transform parent, Vector2 local)
        {
            if (parent == null)
            {
                return local;
            }
            var root = RootOf(parent);
            return root.InverseTransformPoint(parent.TransformPoint(local));
        }

        /// <summary>
        /// Where the transform's pivot is, in root canvas space.
        /// </summary>
        public static Vector2 CanvasPosition(Transform t)
        {
            return CanvasPosition(t.parent, t.localPosition);
        }

        public static Vector2 CanvasCentre(Transform t)
        {
            var rect = t as RectTransform;
            if (rect == null)
            {
                return CanvasPosition(t);
            }
            var root = RootOf(t);
            return root.InverseTransformPoint(t.TransformPoint(rect.rect.center));
        }

        public static Vector2 Round(Vector2 p)
        {
            return new Vector2((float)Math.Round(p.x, 1), (float)Math.Round(p.y, 1));
        }

        /// <summary>
        /// The topmost object whose graphic takes a raycast at this canvas point, or null.
        /// </summary>
        public static GameObject TopHit(GameObject root, Vector2 point)
        {
            GameObject top = null;
            foreach (var go in DrawOrder(root))
            {
                if (IsHit(go, point))
                {
                    top = go;
                }
            }
            return top;
        }

        private static bool IsHit(GameObject go, Vector2 point)
        {
            var graphic = go.GetComponent<Graphic>();
            var rect = go.transform as RectTransform;
            if (graphic == null || !graphic.enabled || !graphic.raycastTarget || rect == null)
            {
                return false;
            }
            var scale = rect.lossyScale;
            if (scale.x == 0 || scale.y == 0)
            {
                return false;
            }
            var root = RootOf(rect);
            Vector2 local = rect.InverseTransformPoint(root.TransformPoint(point));
            return rect.rect.Contains(local);
        }
    }
}
