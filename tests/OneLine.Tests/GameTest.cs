// Base of the tests that run the game: each test gets a PlayerPrefs file of its own and starts
// the game through the player's Session, as a person starts the app.
using System;
using System.IO;
using Main.Data;
using OneLinePlayer;
using UnityEngine;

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
            StandInLog.Lines.Clear();
            Game = Session.Start(PrefsPath, language, network);
            return Game;
        }

        public void Dispose()
        {
            Game?.Dispose();
            File.Delete(PrefsPath);
        }
    }
}
