/*
 * Checks the JSON resources under src/Resources against the game's rules without starting the app.
 * Root is found by climbing from the test binaries to the first folder that holds src. Every stage
 * hint in GameData must be a full, legal stroke route as AssertDrawable checks it, and every text
 * code named by the Label enum or written in the sources under src must exist in both language
 * lists of TextData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Main.Common;
using Main.Data;
using UnityEngine;
using Xunit;

namespace OneLine.Tests
{
    public class DataTests
    {
        private static readonly string Root = Find(AppContext.BaseDirectory);

        private static string Find(string dir)
        {
            // Recurses upward; past the file system root GetDirectoryName gives null and
            // Path.Combine then throws, so the class fails to load.
            return Directory.Exists(Path.Combine(dir, "src")) ? dir : Find(Path.GetDirectoryName(dir));
        }

        private static string Resource(string name)
        {
            return File.ReadAllText(Path.Combine(Root, "src", "Resources", name + ".json"));
        }

        // The route has GetRouteCount points, each step on a line of the figure (OneWay forward), each line crossed once (Twice twice).
        internal static void AssertDrawable(List<LineInfo> lines, List<PointInfo> route)
        {
            Assert.Equal(OnestrokeSketchManager.GetRouteCount(lines), route.Count);
            // Pass count per line, keyed by the LineInfo objects of this stage.
            var passes = lines.ToDictionary(l => l, l => 0);
            for (int i = 1; i < route.Count; i++)
            {
                var step = new LineInfo(route[i - 1].position, route[i].position);
                // Single fails when a step matches no line, such as a jump between two points no
                // line joins, or matches more than one.
                var line = lines.Single(l => l.SegmentEqual(step));
                // A OneWay line must be walked from its begin to its end.
                Assert.True(line.type != LineInfo.Type.OneWay || line.beginPosition == step.beginPosition);
                passes[line]++;
            }
            Assert.All(lines, l => Assert.Equal(l.type == LineInfo.Type.Twice ? 2 : 1, passes[l]));
        }

        [Fact]
        public void EveryStageHintIsADrawableFullRoute()
        {
            var world = JsonUtility.FromJson<WorldInfo>(Resource("GameData"));
            Assert.Equal(10, world.areas.Count);
            // Each of the 10 areas needs more than 25 stages.
            Assert.All(world.areas, area => Assert.True(area.stages.Count > 25));
            Assert.All(world.areas.SelectMany(a => a.stages), stage => AssertDrawable(stage.lines, stage.hint));
        }

        [Fact]
        public void EveryTextCodeInTheGameIsInBothLanguages()
        {
            var codes = Enum.GetValues<TextData.Label>().Where(l => l != TextData.Label.Unknown).Select(l => (int)l).ToList();
            foreach (var file in Directory.GetFiles(Path.Combine(Root, "src"), "*.cs", SearchOption.AllDirectories))
            {
                // Three forms are collected: a hex literal or a decimal literal passed to Text or
                // Format, and Text(UnityEngine.Random.Range(a, b)).
                foreach (Match m in Regex.Matches(File.ReadAllText(file), @"TextData\.(?:Text|Format)\((?:0x([0-9A-F]+)|(\d+))|TextData\.Text\(UnityEngine\.Random\.Range\((\d+), (\d+)\)"))
                {
                    // Skip(1) drops the whole match; group 1 is the hex literal and is parsed base
                    // 16, groups 2 to 4 base 10, and a group that didn't match becomes -1.
                    var n = m.Groups.Values.Skip(1).Select((g, i) => g.Success ? Convert.ToInt32(g.Value, i == 0 ? 16 : 10) : -1).ToArray();
                    // The range form adds each code from a up to b - 1, matching the exclusive
                    // upper bound of int Random.Range: Range(3, 6) adds 3, 4 and 5.
                    codes.AddRange(n[0] >= 0 ? new[] { n[0] } : n[1] >= 0 ? new[] { n[1] } : Enumerable.Range(n[2], n[3] - n[2]));
                }
            }
            var text = ScriptableObject.CreateInstance<TextData>();
            JsonUtility.FromJsonOverwrite(Resource("TextData"), text);
            // Every collected code must appear in both the Japanese and the English list.
            Assert.DoesNotContain(codes, c => !text.JpTextElementList.Any(e => e.code == c) || !text.EnTextElementList.Any(e => e.code == c));
        }
    }
}
