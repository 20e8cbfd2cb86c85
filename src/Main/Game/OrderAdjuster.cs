/*
 * Keeps the stage's lines in draw order among their siblings: OrderAll moves the undrawn lines
 * first and the drawn ones after them, so drawn lines are rendered above undrawn ones; lines keep
 * the order they were added in within each group.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Main.Game
{
    public class OrderAdjuster : MonoBehaviour
    {
        private readonly List<LineController> lines = new List<LineController>();

        public void Clear()
        {
            lines.Clear();
        }

        public void AddLine(LineController line)
        {
            lines.Add(line);
        }

        public void OrderAll()
        {
            foreach (LineController line in lines)
            {
                if (line.drawLineCount == 0)
                {
                    line.transform.SetAsLastSibling();
                }
            }
            foreach (LineController line in lines)
            {
                if (line.drawLineCount > 0)
                {
                    line.transform.SetAsLastSibling();
                }
            }
        }
    }
}
