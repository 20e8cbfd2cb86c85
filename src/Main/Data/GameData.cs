/*
 * Defines the serializable model of a one-stroke figure: each PointInfo owns the LineInfo segments
 * that start at it, a PointInfoList gathers the points of one figure, and AreaInfo groups the
 * stage entries of an area. ColorData gives each area a fixed color and, after Reset picks a
 * random palette row, supplies the point, drawn-line and line colors for play. PointInfoList
 * treats two figures as equal when the summed hash of their non-Closed lines matches. Position is
 * a separate integer grid coordinate with value operators.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Main.Data
{
    [Serializable]
    public class AreaInfo
    {
        public List<StageInfo> stages;

        /// <summary>
        /// Starts with an empty list, so stages can be added without a null check.
        /// </summary>
        public AreaInfo()
        {
            stages = new List<StageInfo>();
        }
    }

    /// <summary>
    /// Color values are fixed in code; only gameColorNumber changes, and it stays 0 until Reset
    /// runs, so the first palette row is used before any Reset.
    /// </summary>
    [Serializable]
    public class ColorData
    {
        /// <summary>
        /// Indexed directly by area number; GetAreaColor does no range check, so an index outside
        /// 0..9 throws IndexOutOfRangeException.
        /// </summary>
        private Color[] areaColors =
        {
            new Color(0.15f, 0.69f, 0.33f),
            new Color(0.15f, 0.68f, 0.69f),
            new Color(0.15f, 0.44f, 0.69f),
            new Color(0.54f, 0.15f, 0.69f),
            new Color(0.69f, 0.15f, 0.35f),

            new Color(0.69f, 0.29f, 0.15f),
            new Color(0.69f, 0.63f, 0.15f),
            new Color(0.15f, 0.21f, 0.69f),
            new Color(0.53f, 0.73f, 0.15f),
            new Color(0.15f, 0.15f, 0.15f),
        };

        /// <summary>
        /// Nine rows of three colors, read as column 0 by GetPointColor, 1 by GetDrawLineColor and
        /// 2 by GetLineColor; column 0 of each row repeats the matching entry of areaColors for the
        /// first nine areas.
        /// </summary>
        private Color[,] gameColors =
        {
            { new Color(0.15f, 0.69f, 0.33f), new Color(0.46f, 0.89f, 0.61f), new Color(0.03f, 0.42f, 0.16f) },
            { new Color(0.15f, 0.68f, 0.69f), new Color(0.23f, 0.88f, 0.89f), new Color(0.03f, 0.47f, 0.47f) },
            { new Color(0.15f, 0.44f, 0.69f), new Color(0.36f, 0.66f, 0.92f), new Color(0.05f, 0.28f, 0.48f) },
            { new Color(0.54f, 0.15f, 0.69f), new Color(0.75f, 0.28f, 0.92f), new Color(0.34f, 0.04f, 0.45f) },
            { new Color(0.69f, 0.15f, 0.35f), new Color(0.89f, 0.29f, 0.52f), new Color(0.47f, 0.05f, 0.21f) },

            { new Color(0.69f, 0.29f, 0.15f), new Color(0.89f, 0.38f, 0.20f), new Color(0.49f, 0.15f, 0.03f) },
            { new Color(0.69f, 0.63f, 0.15f), new Color(0.93f, 0.86f, 0.29f), new Color(0.46f, 0.42f, 0.05f) },
            { new Color(0.15f, 0.21f, 0.69f), new Color(0.30f, 0.38f, 0.96f), new Color(0.02f, 0.06f, 0.39f) },
            { new Color(0.53f, 0.73f, 0.15f), new Color(0.73f, 0.93f, 0.33f), new Color(0.33f, 0.46f, 0.05f) },
        };

        /// <summary>
        /// Palette row used by the three color getters; only Reset assigns it.
        /// </summary>
        private int gameColorNumber;

        public void Reset()
        {
            // Random.Range with int arguments excludes the maximum, so the result is 0 to 8 for
            // nine rows, and adding or removing a row changes the range with it.
            gameColorNumber = UnityEngine.Random.Range(0, gameColors.GetLength(0));
        }

        public Color GetAreaColor(int areaNumber)
        {
            return areaColors[areaNumber];
        }

        public Color GetPointColor()
        {
            return gameColors[gameColorNumber, 0];
        }

        public Color GetDrawLineColor()
        {
            return gameColors[gameColorNumber, 1];
        }

        public Color GetLineColor()
        {
            return gameColors[gameColorNumber, 2];
        }
    }

    /// <summary>
    /// One segment between two positions. The shown code treats the types as follows: Twice counts
    /// as two strokes in PointInfo.GetLineCount and doubles its hash term, Closed is skipped by
    /// GetLine and by the hash, and Normal and OneWay get no special handling here.
    /// </summary>
    [Serializable]
    public class LineInfo
    {
        [Serializable]
        public enum Type
        {
            Normal,
            Twice,
            OneWay,
            Closed,
        }

        /// <summary>
        /// Printed by ToString; none of the constructors set it, so it stays 0 unless assigned
        /// afterwards.
        /// </summary>
        public int no;
        public Type type;
        /// <summary>
        /// Compared with Vector2 ==, which Unity treats as equal when two positions lie within a
        /// tiny distance of each other, not only when they match exactly.
        /// </summary>
        public Vector2 beginPosition, endPosition;

        /// <summary>
        /// Leaves type at Normal, the enum's zero value, and both positions at zero.
        /// </summary>
        public LineInfo()
        {
        }

        public LineInfo(Type _type, Vector2 _beginPosition, Vector2 _endPosition)
        {
            type = _type;
            beginPosition = _beginPosition;
            endPosition = _endPosition;
        }

        public LineInfo(Vector2 _beginPosition, Vector2 _endPosition)
        {
            type = Type.Normal;
            beginPosition = _beginPosition;
            endPosition = _endPosition;
        }

        /// <summary>
        /// Direction matters here: A to B and B to A with the same type are not equal. SegmentEqual
        /// ignores both direction and type.
        /// </summary>
        public bool EqualInfo(LineInfo info)
        {
            return type == info.type && beginPosition == info.beginPosition && endPosition == info.endPosition;
        }

        public bool SegmentEqual(LineInfo info)
        {
            // t1 matches the same direction and t2 the reverse, so (0,0)→(1,0) matches
            // (1,0)→(0,0).
            bool t1 = info.beginPosition == this.beginPosition && info.endPosition == this.endPosition;
            bool t2 = info.beginPosition == this.endPosition && info.endPosition == this.beginPosition;
            return t1 || t2;
        }

        public override string ToString()
        {
            return string.Format("No: {0}, Type: {1}, BeginPosition: {2}, EndPosition: {3}", this.no, this.type, this.beginPosition, this.endPosition);
        }

    }

    /// <summary>
    /// A vertex that owns the lines starting at it; AddLine always sets a new line's beginPosition
    /// to this point's position.
    /// </summary>
    [Serializable]
    public class PointInfo
    {
        public int no;
        public Vector2 position;
        public List<LineInfo> lines;

        public PointInfo(Vector2 _position)
        {
            position = _position;
            lines = new List<LineInfo>();
        }

        /// <summary>
        /// Skips a line already stored from this point to the same end, whatever its type, so a
        /// second call with another type keeps the first type; only this point's own list is
        /// searched.
        /// </summary>
        public void AddLine(LineInfo.Type type, Vector2 endPosition)
        {
            foreach (var l in lines)
            {
                if (l.beginPosition == position && l.endPosition == endPosition)
                {
                    return;
                }
            }

            var info = new LineInfo(type, position, endPosition);
            lines.Add(info);
        }

        /// <summary>
        /// Counts strokes over this point's own lines: Twice counts 2 and every other type, Closed
        /// included, counts 1, so Normal + Twice + OneWay gives 4.
        /// </summary>
        public int GetLineCount()
        {
            int count = 0;
            foreach (var l in lines)
            {
                if (l.type == LineInfo.Type.Twice)
                {
                    count += 2;
                }
                else
                {
                    count += 1;
                }
            }

            return count;
        }

        /// <summary>
        /// Returns the first non-Closed line from this point that ends at endPosition, or null; a
        /// Closed line to that position is treated as absent.
        /// </summary>
        public LineInfo GetLine(Vector2 endPosition)
        {
            foreach (var l in lines)
            {
                if (l.type == LineInfo.Type.Closed)
                {
                    continue;
                }

                if (l.endPosition == endPosition)
                {
                    return l;
                }
            }

            return null;
        }
        public override string ToString()
        {
            return string.Format("No: {0}, Position: {1}", this.no, this.position);
        }
    }

    /// <summary>
    /// Equality comes only from the explicitly implemented IEquatable&lt;PointInfoList&gt;.Equals,
    /// so a direct call needs a cast to that interface, while
    /// EqualityComparer&lt;PointInfoList&gt;.Default uses it.
    /// </summary>
    [Serializable]
    public class PointInfoList : IEquatable<PointInfoList>
    {
        public List<PointInfo> points;

        public PointInfoList()
        {
            points = new List<PointInfo>();
        }

        /// <summary>
        /// Keeps the passed list itself, so later changes the caller makes to that list show up
        /// here.
        /// </summary>
        public PointInfoList(List<PointInfo> _points)
        {
            points = _points;
        }

        /// <summary>
        /// Counts list entries, unlike PointInfo.GetLineCount: a Twice line counts 1 and Closed
        /// lines are included.
        /// </summary>
        public int LineCount()
        {
            int count = 0;
            foreach (var p in points)
            {
                count += p.lines.Count;
            }

            return count;
        }

        /// <summary>
        /// Adds one value per non-Closed line across all points, so the order of points and lines
        /// does not change the result; the int sum wraps on overflow under C#'s default unchecked
        /// arithmetic.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 0;
            foreach (var p in points)
            {
                foreach (var line in p.lines)
                {
                    if (line.type == LineInfo.Type.Closed)
                    {
                        continue;
                    }

                    // Each term is truncated to int on its own, and begin and end carry different
                    // weights, so direction matters. Normal (1,2)→(3,4) gives 10000 + 200 + 300000
                    // + 4000 + 22360 + 50000 + 0 = 386560, while (3,4)→(1,2) gives 204760.
                    int val = 0;
                    val += (int)(line.beginPosition.x * 10000);
                    val += (int)(line.beginPosition.y * 100);

                    val += (int)(line.endPosition.x * 100000);
                    val += (int)(line.endPosition.y * 1000);

                    val += (int)((Vector2.zero - line.beginPosition).magnitude * 10000);
                    val += (int)((Vector2.zero - line.endPosition).magnitude * 10000);
                    val += (int)line.type;

                    if (line.type == LineInfo.Type.Twice)
                    {
                        // Doubling happens after the type number is added, so a Twice line
                        // contributes twice its whole value: (1,2)→(3,4) as Twice gives (386560 +
                        // 1) × 2 = 773122.
                        val *= 2;
                    }

                    hashCode += val;
                }
            }
            return hashCode;
        }

        /// <summary>
        /// Two lists are equal exactly when their GetHashCode sums match, so figures with equal
        /// sums compare equal even if their lines differ; a null other gives false.
        /// </summary>
        bool IEquatable<PointInfoList>.Equals(PointInfoList other)
        {
            if (other == null)
            {
                return false;
            }

            return other.GetHashCode() == this.GetHashCode();
        }
    }

    /// <summary>
    /// Integer grid coordinate with component-wise + and - and exact equality on both components.
    /// </summary>
    [Serializable]
    public struct Position
    {
        public int x;
        public int y;

        public Position(int _x, int _y)
        {
            x = _x;
            y = _y;
        }

        /// <summary>
        /// Adds component-wise, so (1,2) + (3,-1) gives (4,1).
        /// </summary>
        public static Position operator +(Position lhs, Position rhs)
        {
            return new Position(lhs.x + rhs.x, lhs.y + rhs.y);
        }

        public static Position operator -(Position lhs, Position rhs)
        {
            return new Position(lhs.x - rhs.x, lhs.y - rhs.y);
        }

        public static bool operator ==(Position lhs, Position rhs)
        {
            return lhs.x == rhs.x && lhs.y == rhs.y;
        }

        public static bool operator !=(Position lhs, Position rhs)
        {
            return lhs.x != rhs.x || lhs.y != rhs.y;
        }

        public override bool Equals(object obj)
        {
            if (GetType() != obj.GetType()) return false;

            return this == (Position)obj;
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
