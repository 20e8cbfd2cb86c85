/*
 * Places a line's RectTransform between two positions of its parent's space: centred between
 * them, as wide as their distance, turned to their angle, and thickness high.
 */
using UnityEngine;

namespace Main.Common.Extension
{
    public static class LineManager
    {
        /// <summary>
        /// Vector3 ends convert to Vector2, dropping z. For example, (0,0) and (0,2) with thickness
        /// 3 give position (0,1), size (2,3) and a 90 degree turn.
        /// </summary>
        public static void SetLineTransform(RectTransform rect, Vector2 begin, Vector2 end, float thickness)
        {
            Vector2 diff = end - begin;
            rect.localPosition = (begin + end) / 2f;
            rect.sizeDelta = new Vector2(diff.magnitude, thickness);
            rect.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg);
        }
    }
}
