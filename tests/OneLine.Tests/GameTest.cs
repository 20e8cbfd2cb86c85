// Base of the tests that run the game: each test gets a PlayerPrefs file of its own and starts
// the game through the player's Session, as a person starts the app.
using System;
using System.IO;
using System.Linq;
using Main.Data;
using Main.Game;
using OneLinePlayer;
using UnityEngine;
using Xunit;

namespace OneLine.Tests
{
    public abstract class GameTest : IDisposable
    {
        protected readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "oneline-test-" + Guid.NewGuid().ToString("N") + ".json");

        protected Session Game { get; private set; }

        protected GameTest()
        {
            StandInLog.Quiet = true;
        }

        /// <summary>
        /// Starts the game, or restarts it on the same PlayerPrefs file.
        /// </summary>
        protected Session Start(string language = "English", bool network = true)
        {
            Game?.Dispose();
            SaveData.Dispose();
            // A relaunch starts with the game's statics at their first values.
            AdSwitcher.HasRemoveAdsItem = false;
            AdManager.EnableInterstitialTopByResume = false;
            StandInLog.Lines.Clear();
            Game = Session.Start(PrefsPath, language, network);
            return Game;
        }

        /// <summary>
        /// From home to a stage of an open level, through the buttons a person taps.
        /// </summary>
        protected void OpenStage(int area, int stage)
        {
            Assert.True(Game.Tap("StartButton"));
            Assert.True(Game.Tap("LEVEL " + (area + 1)));
            Assert.True(Game.Tap("Stage" + (stage + 1)));
            Game.Wait(1);
        }

        /// <summary>
        /// Where a board position of the current stage is, in drag coordinates.
        /// </summary>
        protected static Vector2 OnScreen(Vector2 boardPosition)
        {
            return Geometry.CanvasPosition(SceneData.GameRootController.pointsRootObject.transform, boardPosition);
        }

        /// <summary>
        /// Drags the first count points of the current stage's solution route in one stroke.
        /// </summary>
        protected void DragHint(int count = int.MaxValue)
        {
            Game.Drag(SceneData.StageInfo.hint.Take(count).Select(point => OnScreen(point.position)).ToArray());
        }

        public void Dispose()
        {
            Game?.Dispose();
            File.Delete(PrefsPath);
        }
    }
}
