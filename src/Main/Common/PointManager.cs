/*
 * Builds and reads the point graph of a figure. CreatePointsFromLines makes one PointInfo per
 * distinct end position and stores each line at both ends: at its begin point with its own type,
 * and at its end point reversed, a OneWay line there as Closed so it counts in the degree but
 * cannot be drawn back. GetOddPoints, GetAllLines and CopyPoints serve the one-stroke route finder.
 */
using Main.Data;
using System.Collections.Generic;
using UnityEngine;

namespace Main.Common
{
    public static class PointManager
    {
        public static List<PointInfo> CreatePointsFromLines(List<LineInfo> lines)
        {
            var points = new List<PointInfo>();
            foreach (var line in lines)
            {
                PointInfo begin = FindOrAddPoint(points, line.beginPosition);
                PointInfo end = FindOrAddPoint(points, line.endPosition);

                begin.AddLine(line.type, line.endPosition);
                // The reverse of a OneWay line is kept only as a Closed entry.
                var reverseType = line.type == LineInfo.Type.OneWay ? LineInfo.Type.Closed : line.type;
                end.AddLine(reverseType, line.beginPosition);
            }

            return points;
        }

        /// <summary>
        /// The points whose stroke count (PointInfo.GetLineCount) is odd.
        /// </summary>
        public static List<PointInfo> GetOddPoints(List<PointInfo> points)
        {
            var oddPoints = new List<PointInfo>();
            foreach (var point in points)
            {
                if (point.GetLineCount() % 2 == 1)
                {
                    oddPoints.Add(point);
                }
            }

            return oddPoints;
        }

        /// <summary>
        /// Each segment once, with its own type: Closed entries are skipped, so a OneWay line comes
        /// from its begin point, and the second end of a Normal or Twice line is left out.
        /// </summary>
        public static List<LineInfo> GetAllLines(List<PointInfo> points)
        {
            var allLines = new List<LineInfo>();
            foreach (var point in points)
            {
                foreach (var line in point.lines)
                {
                    if (line.type == LineInfo.Type.Closed)
                    {
                        continue;
                    }

                    if (allLines.Exists(l => l.SegmentEqual(line)))
                    {
                        continue;
                    }

                    allLines.Add(line);
                }
            }

            return allLines;
        }

        /// <summary>
        /// A new list holding the same PointInfo objects.
        /// </summary>
        public static List<PointInfo> CopyPoints(List<PointInfo> route)
        {
            return new List<PointInfo>(route);
        }

        private static PointInfo FindOrAddPoint(List<PointInfo> points, Vector2 position)
        {
            foreach (var point in points)
            {
                if (point.position == position)
                {
                    return point;
                }
            }

            var newPoint = new PointInfo(position);
            points.Add(newPoint);
            return newPoint;
        }
    }
}
