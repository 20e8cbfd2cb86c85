/*
 * Describes one stage as its points, its lines and a list of hint points, and counts how many line
 * traversals the stage needs.
 */
using System.Collections.Generic;

namespace Main.Data
{
    [System.Serializable]
    public class StageInfo
    {
        public int areaNumber;
        public int stageNumber;
        public List<PointInfo> points;
        public List<LineInfo> lines;
        public List<PointInfo> hint;

        public StageInfo()
        {
            this.areaNumber = 0;
            this.stageNumber = 0;
            this.points = new List<PointInfo>();
            this.lines = new List<LineInfo>();
            this.hint = new List<PointInfo>();
        }

        /// <summary>
        /// Keeps the given lists themselves, so later changes made through the caller's references
        /// show up in this stage.
        /// </summary>
        public StageInfo(int _areaNumber, int _stageNumber, List<PointInfo> _points, List<LineInfo> _lines,
            List<PointInfo> _hint)
        {
            this.areaNumber = _areaNumber;
            this.stageNumber = _stageNumber;
            this.points = _points;
            this.lines = _lines;
            this.hint = _hint;
        }

        /// <summary>
        /// Counts strokes rather than entries: a Twice line counts 2 and every other type counts 1.
        /// Example: one Twice line and two OneWay lines give 2 + 1 + 1 = 4.
        /// </summary>
        public int GetLineCount()
        {
            int lineCount = 0;

            foreach (LineInfo lineInfo in lines)
            {
                if (lineInfo.type == LineInfo.Type.Twice)
                {
                    lineCount += 2;
                }
                else
                {
                    lineCount++;
                }
            }

            return lineCount;
        }

        public override string ToString()
        {
            return string.Format("AreaNumber: {0}, StageNumber: {1}, Points: {2}, Lines: {3}, Hint: {4}", areaNumber,
                stageNumber, points, lines, hint);
        }
    }
}
