/*
 * Finds a one-stroke drawing route through the puzzle's points by depth-first search. The start
 * depends on how many points GetOddPoints returns: with two, it is the first of them; with zero,
 * allPoints[0]; with any other count there is no route. GetRouteCount gives the number of points a
 * complete route must hold. GetRoute then extends the route one line at a time, copying the list
 * for every branch, and returns the first copy that reaches that length, or null.
 */
using Main.Data;
using System.Collections.Generic;

namespace Main.Common
{
  public class OnestrokeSketchManager
  {
    public static List<PointInfo> GetOnestrokeSketchRoute(List<PointInfo> allPoints)
    {
      if (allPoints.Count < 2)
      {
        return null;
      }

      var oddPoints = PointManager.GetOddPoints(allPoints);

      PointInfo current = allPoints[0];
      if(oddPoints.Count == 2)
      {
        current = oddPoints[0];
      }
      else if(oddPoints.Count != 0)
      {
        return null;
      }

      var allLines = PointManager.GetAllLines(allPoints);

      int routeCount = GetRouteCount(allLines);

      var route = new List<PointInfo>();
      route.Add(current);

      return GetRoute(allPoints, allLines, routeCount, route);
    }

    public static int GetRouteCount(List<LineInfo> allLines)
    {
      // One point per line crossing plus the start point, and a Twice line is crossed two times;
      // for example, two single lines and one Twice line give 1 + 1 + 1 + 2 = 5 points.
      int count = 1;
      foreach (var line in allLines)
      {
        if (line.type == LineInfo.Type.Twice)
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

    private static List<PointInfo> GetRoute(List<PointInfo> allPoints, List<LineInfo> allLines, int routeCount, List<PointInfo> route)
    {
      var current = route[route.Count - 1];
      var routes = new List<List<PointInfo>>();

      foreach (var sideLine in current.lines)
      {
        // 引き返し防止.
        if (2 <= route.Count)
        {
          // This also means a Twice line can't be crossed back and forth in two consecutive steps.
          if (sideLine.endPosition == route[route.Count - 2].position)
          {
            continue;
          }
        }

        // 通過済み除外.
        {
          int passedCount = 0;
          // Counts earlier crossings of this line in either direction; the loop stops before the
          // newest pair, the step onto the current point, whose reverse the check above already
          // rejects.
          for (int i = 0; i < route.Count - 2; i++)
          {
            if (route[i].position == sideLine.beginPosition && route[i+1].position == sideLine.endPosition)
            {
              passedCount++;
            }
            else if (route[i + 1].position == sideLine.beginPosition && route[i].position == sideLine.endPosition)
            {
              passedCount++;
            }
          }
          if (sideLine.type == LineInfo.Type.Twice)
          {
            if (2 <= passedCount)
            {
              continue;
            }
          }
          else
          {
            if (1 <= passedCount)
            {
              continue;
            }

          }
        }

        // Each branch gets its own copy, so sibling candidates don't share the growing list.
        var newRoute = PointManager.CopyPoints(route);
        foreach (var point in allPoints)
        {
          if (point.position == sideLine.endPosition)
          {
            newRoute.Add(point);
            break;
          }
        }

        routes.Add(newRoute);
      }


      foreach (var nextRoute in routes)
      {
        // A candidate that already has routeCount points is complete; otherwise the search
        // recurses and the first full-length result wins.
        if (routeCount == nextRoute.Count)
        {
          return nextRoute;
        }

        var result = GetRoute(allPoints, allLines, routeCount, nextRoute);
        if(result == null)
        {
          continue;
        }

        if (routeCount == result.Count)
        {
          return result;
        }
      }

      return null;
    }
  }
}
