/*
 * Plays the one-stroke board by dragging in screen space and checks the player's route and the
 * per-line pass counts kept by GameRootController. Board positions from StageInfo are mapped to
 * the screen with OnScreen before Game.Drag, and each stage is opened with OpenStage followed by
 * an OK tap. OpenAfterClears saves clears for earlier areas and restarts, so that a later stage
 * with a given line type can be opened.
 */
using System.Linq;
using Main.Data;
using Main.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace OneLine.Tests
{
    public class BoardTests : GameTest
    {
        private static GameRootController Board => SceneData.GameRootController;

        /// <summary>
        /// One drawLineCount per line controller, in controller order; their sum is the total
        /// number of passes drawn.
        /// </summary>
        private static int[] Passes => Board.lineControllers.Select(l => l.drawLineCount).ToArray();

        private LineInfo OpenAfterClears(int areas, StageInfo stage, LineInfo.Type type)
        {
            // Marks stages 0 to 24 of every area below areas as cleared and saves, so the restart
            // below loads them and the later stage can be opened.
            for (int a = 0; a < areas; a++)
                for (int s = 0; s < 25; s++) SaveData.Instance.AddClearInfo(a, s);
            SaveData.Instance.Save();
            Start();
            OpenStage(stage.areaNumber, stage.stageNumber);
            Assert.True(Game.Tap("OKButton"));
            return SceneData.StageInfo.lines.First(l => l.type == type);
        }

        private void DragOver(params Vector2[] board)
        {
            Game.Drag(board.Select(OnScreen).ToArray());
        }

        [Fact]
        public void ClearsStageByDraggingItsRoute()
        {
            Start();
            OpenStage(0, 0);
            Assert.True(Game.Tap("OKButton"));
            var route = SceneData.StageInfo.hint.Select(p => OnScreen(p.position)).ToArray();
            var way = route[1] - route[0];
            // Ending at 85% of the first segment stops short of the next point, and a 15-degree
            // turn leaves the segment, so neither drag adds anything.
            Game.Drag(route[0], route[0] + way * 0.85f);
            var turned = Quaternion.Euler(0, 0, 15) * way;
            Game.Drag(route[0], route[0] + (Vector2)turned);
            Assert.Empty(Board.playerRoute);
            Assert.Equal(0, Passes.Sum());
            DragHint();
            Game.Wait(5);
            // Restarting checks that the clear was saved, not only held in memory.
            Start();
            Assert.True(SaveData.Instance.IsStageClear(0, 0));
        }

        [Fact]
        public void TwiceLineTakesTwoPassesAndOneWayOnlyItsDirection()
        {
            Start();
            var line = OpenAfterClears(1, SceneData.FirstStageOfMultiLine, LineInfo.Type.Twice);
            // Begin, end, begin, end asks for three passes; a Twice line allows two, so the route
            // stops at begin, end, begin: 3 points and 2 passes.
            DragOver(line.beginPosition, line.endPosition, line.beginPosition, line.endPosition);
            Assert.Equal(3, Board.playerRoute.Count);
            Assert.Equal(2, Board.lineControllers.First(l => l.lineInfo == line).drawLineCount);

            line = OpenAfterClears(2, SceneData.FirstStageOfOneWay, LineInfo.Type.OneWay);
            // Against its direction a OneWay line takes nothing; along it the route gets both
            // ends.
            DragOver(line.endPosition, line.beginPosition);
            Assert.Empty(Board.playerRoute);
            DragOver(line.beginPosition, line.endPosition);
            Assert.Equal(2, Board.playerRoute.Count);
        }

        [Fact]
        public void UndoTakesBackLastLineAndResetKeepsHints()
        {
            Start();
            OpenStage(0, 0);
            Assert.True(Game.Tap("OKButton"));
            // Undo on an empty route does nothing.
            Assert.True(Game.Tap("UndoButton"));
            Assert.Empty(Board.playerRoute);
            DragHint(3);
            // Three hint points make two lines; one undo leaves 2 points and 1 pass, the next
            // leaves none.
            Assert.True(Game.Tap("UndoButton"));
            Assert.Equal(2, Board.playerRoute.Count);
            Assert.Equal(1, Passes.Sum());
            Assert.True(Game.Tap("UndoButton"));
            Assert.Empty(Board.playerRoute);
            Assert.Equal(0, Passes.Sum());

            Assert.True(Game.Tap("HintButton"));
            Game.Wait(3);
            DragHint(2);
            // Reset clears the drawn route, but the numbers 1, 2, 3 shown on the first three hint
            // points stay.
            Assert.True(Game.Tap("ResetButton"));
            Game.Wait(2);
            Assert.Empty(Board.playerRoute);
            Assert.Equal(0, Passes.Sum());
            var hint = SceneData.StageInfo.hint;
            Assert.Equal(new[] { "1", "2", "3" }, hint.Take(3).Select(h =>
                Board.pointControllers.Single(p => p.pointInfo.position == h.position).GetComponentsInChildren<Text>().Single().text));
        }
    }
}
