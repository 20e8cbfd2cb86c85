/*
 * Holds all areas of the world and answers queries across them: the total number of stages and the
 * first stage that uses each special line type.
 */
using System.Collections.Generic;
using System.Linq;

namespace Main.Data
{
    [System.Serializable]
    public class WorldInfo
    {
        public List<AreaInfo> areas;

        /// <summary>
        /// Starts with ten empty areas.
        /// </summary>
        public WorldInfo()
        {
            areas = new List<AreaInfo>();

            for (var i = 0; i < 10; i++)
            {
                areas.Add(new AreaInfo());
            }
        }

        public int GetStageCount()
        {
            int stageCount = 0;

            foreach (AreaInfo areaInfo in areas)
            {
                stageCount += areaInfo.stages.Count;
            }

            return stageCount;
        }

        /// <summary>
        /// Searches areas in list order, then stages in order. It returns the first stage with any
        /// OneWay line, or null if none has one.
        /// </summary>
        public StageInfo FirstStageOfOneWay()
        {
            return areas.SelectMany(areaInfo => areaInfo.stages)
                .FirstOrDefault(stageInfo => stageInfo.lines.Any(lineInfo => lineInfo.type == LineInfo.Type.OneWay));
        }

        /// <summary>
        /// Same search as above, for Twice lines.
        /// </summary>
        public StageInfo FirstStageOfMultiLine()
        {
            return areas.SelectMany(areaInfo => areaInfo.stages)
                .FirstOrDefault(stageInfo => stageInfo.lines.Any(lineInfo => lineInfo.type == LineInfo.Type.Twice));
        }
    }
}
