/*
 * Builds small line sets, turns them into points and asks the one-stroke search for a route, which
 * DataTests.AssertDrawable checks against the lines; a null route means none was found.
 */
using System.Collections.Generic;
using System.Linq;
using Main.Common;
using Main.Data;
using UnityEngine;
using Xunit;

namespace OneLine.Tests
{
    public class RouteFinderTests
    {
        private static LineInfo L(int x1, int y1, int x2, int y2, LineInfo.Type type = LineInfo.Type.Normal)
        {
            return new LineInfo(type, new Vector2(x1, y1), new Vector2(x2, y2));
        }

        private static List<PointInfo> Route(List<LineInfo> lines)
        {
            return OnestrokeSketchManager.GetOnestrokeSketchRoute(PointManager.CreatePointsFromLines(lines));
        }

        [Fact]
        public void FindsFullRouteFromAnOddPoint()
        {
            // Degrees: (0,0) has 3 and (-1,0) has 1, the others 2, so an open route must start at
            // one of those two odd points.
            var lines = new List<LineInfo> { L(1, 0, 1, 1), L(1, 1, 0, 0), L(0, 0, 1, 0), L(0, 0, -1, 0) };
            var route = Route(lines);
            Assert.Contains(route[0].position, new[] { new Vector2(0, 0), new Vector2(-1, 0) });
            DataTests.AssertDrawable(lines, route);
        }

        [Fact]
        public void RefusesFourOddPointsAndCrossesTwiceLineTwice()
        {
            // Each end point has degree 1: four odd points, so no route.
            Assert.Null(Route(new List<LineInfo> { L(0, 0, 1, 0), L(0, 0, -1, 0), L(0, 0, 0, 1), L(0, 0, 0, -1) }));
            var lines = new List<LineInfo> { L(-1, -1, 0, 0, LineInfo.Type.Twice), L(1, 0, 0, 0), L(0, 0, 1, -1), L(1, 0, 1, -1) };
            DataTests.AssertDrawable(lines, Route(lines));
        }
    }
}
