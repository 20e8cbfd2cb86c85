// Stage clear outcomes, result dialog, saved progress and the update bonus.
using System.IO;
using System.Linq;
using System.Reflection;
using Main.Data;
using Main.Game;
using UnityEngine;
using Xunit;

namespace OneLine.Tests
{
    /// <summary>
    /// Plays stages to their end and checks the result dialog, saved data, StandInLog lines and the
    /// achievements and scores collected by Social. Earlier progress is written into
    /// SaveData.Instance rather than played, so the steps within a fact depend on their order.
    /// </summary>
    public class ProgressTests : GameTest
    {
        /// <summary>
        /// Opens the stage from home, drags its whole hint route and runs Wait(5) so the result is
        /// showing before the screen text is returned.
        /// </summary>
        string Clear(int area, int stage)
        {
            OpenStage(area, stage);
            DragHint();
            Game.Wait(5);
            return Game.Screen();
        }

        /// <summary>
        /// Appends stages from to from+count-1 to the level's clear list, unsaved; Cleared(0, 0, 9)
        /// marks stages 0 to 8.
        /// </summary>
        static void Cleared(int area, int from, int count)
        {
            SaveData.Instance.clearInfo[area].stageClearInfo.AddRange(Enumerable.Range(from, count));
        }

        static bool Achieved(string name)
        {
            return Social.UnlockedAchievements.Contains("YOUR_ACHIEVEMENT_ID_CLEAR_" + name);
        }

        [Fact]
        public void ClearOutcomes()
        {
            Start();
            var save = SaveData.Instance;
            save.AddRemoveAdsItem();
            Social.UnlockedAchievements.Clear();
            Social.ReportedScores.Clear();
            Cleared(0, 0, 9);

            // Tenth clear: hints go from 3 to 4, the score reported is the clear count 10, the
            // first-stage and ten-stage achievements arrive together, and Home is disabled while
            // the bonus dialog is open.
            var screen = Clear(0, 9);
            Assert.Contains("TitleText \"Hint bonus!\"", screen);
            Assert.Contains("[HomeButton] (disabled)", screen);
            Assert.Equal(4, save.HintItemCount);
            Assert.Equal(10, Social.ReportedScores.Single().Value);
            Assert.True(Achieved("LV1_FIRST_STAGE") && Achieved("LV1_10_STAGES") && !Achieved("LV1_25_STAGES"));
            Assert.True(Game.Tap("ReviewButton"));
            Assert.True(Game.Tap("HomeButton"));

            // A replay gives no dialog and no second bonus; the newline right after [HomeButton]
            // means it carries no disabled mark.
            screen = Clear(0, 9);
            Assert.DoesNotContain("ClearDialog", screen);
            Assert.Contains("[HomeButton]\n", screen);
            Assert.Equal(4, save.HintItemCount);
            Assert.True(Game.Tap("HomeButton"));

            // Level 3 needs 25 clears of both level 1 and level 2.
            Cleared(0, 10, 13);
            // Level 1 now has stages 0 to 22, so stage 23 is its 24th clear, one short.
            Cleared(1, 0, 25);
            Assert.DoesNotContain("ClearDialog", Clear(0, 23));
            Assert.False(save.IsAreaUnlock(1) || save.IsAreaUnlock(2) || Achieved("LV1_25_STAGES"));
            Assert.True(Game.Tap("HomeButton"));

            // Stage 24 is the 25th clear; with level 2 already at 25, indices 1 and 2 unlock
            // together and index 3 stays locked.
            Assert.Contains("TitleText \"New level!\"", Clear(0, 24));
            Assert.True(save.IsAreaUnlock(1) && save.IsAreaUnlock(2) && !save.IsAreaUnlock(3));
            Assert.True(Achieved("LV1_25_STAGES") && !Achieved("ALL_LV1_STAGES"));
            Assert.True(Game.Tap("ReviewButton"));
            Assert.True(Game.Tap("HomeButton"));

            // Level 1 is complete at 26 clears; the score is the total clear count, 26 + 25 = 51.
            screen = Clear(0, 25);
            Assert.Contains("TitleText \"Level complete!\"", screen);
            Assert.True(Achieved("ALL_LV1_STAGES") && !Achieved("ALL_LV2_STAGES"));
            Assert.Equal(51, Social.ReportedScores.Last().Value);
            Assert.True(Game.Tap("ReviewButton"));
            Assert.True(Game.Tap("HomeButton"));

            // An impression count of 9 makes this replay show the review request; its button sets
            // reviewFlag and opens the store through OpenURL.
            save.ClearScreenImpressionCount = 9;
            Assert.Contains("TitleText \"Thank you for playing!\"", Clear(0, 3));
            Assert.True(Game.Tap("ReviewButton"));
            Assert.True(save.reviewFlag);
            Assert.Contains(StandInLog.Lines, l => l.StartsWith("[app] OpenURL https://play.google.com/"));
            Assert.Contains("[HomeButton]\n", Game.Screen());
        }

        [Fact]
        public void ResultDialogButtons()
        {
            Start();
            Cleared(0, 0, 2);
            Clear(0, 1);
            // Replaying cleared stage 1 still shows the rectangle ad; the log is then emptied so
            // only the ads Next shows are checked.
            Assert.Contains("[ads] show rectangle_clear", StandInLog.Lines);
            StandInLog.Lines.Clear();
            Assert.True(Game.Tap("NextButton"));
            Game.Wait(1);
            Assert.DoesNotContain(StandInLog.Lines, l => l.StartsWith("[ads] show"));
            Assert.Equal(2, SceneData.StageNumber);

            // From the third clear on, Next shows an interstitial first.
            SaveData.Instance.AddClearInfo(0, 2);
            // Stage 2 is marked cleared before the drag, making 3 clears.
            DragHint();
            Game.Wait(5);
            Assert.True(Game.Tap("NextButton"));
            Game.Wait(1);
            Assert.Contains("[ads] show interstitial_next", StandInLog.Lines);
            Assert.True(SceneData.IsGameState(SceneData.GameState.Game));
            Assert.Equal(3, SceneData.StageNumber);

            SaveData.Instance.AddClearInfo(0, 3);
            DragHint();
            Game.Wait(5);
            Assert.True(Game.Tap("ShareButton"));
            // The text counts from 1: level index 0 and stage index 3 read as LEVEL 1 stage 4.
            Assert.Contains("[share] I cleared LEVEL 1 stage 4 in one stroke!", StandInLog.Lines);
            Assert.True(Game.Tap("ShopButton"));
            Assert.True(SceneData.IsGameState(SceneData.GameState.Shop));
            Assert.True(Game.Tap("ShopScreen/BackButton"));
            Assert.True(Game.Tap("HomeButton"));
            Assert.True(SceneData.IsGameState(SceneData.GameState.Home));

            // Next while some particles are still flying: each goes back to the pool once, so the
            // next burst is 48 particles of its own.
            Start();
            OpenStage(0, 1);
            DragHint();
            // Wait(4) is shorter than the 5 in Clear, so Next comes before the first burst ends.
            Game.Wait(4);
            Assert.True(Game.Tap("NextButton"));
            Game.Wait(1);
            DragHint();
            Game.Wait(3.5f);
            var particles = Particle2DFactory.Instance.transform;
            Assert.Equal(48, Enumerable.Range(0, particles.childCount).Count(i => particles.GetChild(i).gameObject.activeSelf));
        }

        [Fact]
        public void LuckyChanceVideoAddsHint()
        {
            Start();
            var save = SaveData.Instance;
            // Review done, tutorials finished and levels 2 and 3 unlocked, so stages of the first
            // three levels open straight into play.
            save.reviewFlag = true;
            save.IsTutorialNormalFinished = save.IsTutorialMultiLineFinished = save.IsTutorialOneWayFinished = true;
            save.UnlockAreaByItem(1);
            save.UnlockAreaByItem(2);
            // Hint stages are cleared beforehand, so every clear below is a plain first clear.
            for (int area = 0; area < 3; area++)
            {
                save.clearInfo[area].stageClearInfo.AddRange(Constants.HintStage);
            }

            // One first clear in five offers the video to a player who sees ads.
            string screen = "";
            for (int i = 0; !screen.Contains("Lucky chance!"); i++)
            {
                Assert.True(i < 60);
                // The 26 stages less the hint stages leave 22; i % 22 picks the stage and i / 22
                // the level, so i = 25 is the fourth non-hint stage of level 2, and i < 60 keeps
                // the level index at 2 or below.
                int stage = Enumerable.Range(0, 26).Except(Constants.HintStage).ElementAt(i % 22);
                if (screen != "")
                {
                    Assert.True(Game.Tap("HomeButton"));
                }
                screen = Clear(i / 22, stage);
            }
            int hints = save.HintItemCount;
            // Its review button plays the hint video; one hint is added after it.
            Assert.True(Game.Tap("ReviewButton"));
            Game.Wait(1);
            Assert.Contains("[ads] closed video_hint (watched through)", StandInLog.Lines);
            Assert.Equal(hints + 1, save.HintItemCount);
            Assert.True(Game.Tap("OKButton"));
            Assert.Contains("[HomeButton]\n", Game.Screen());
        }

        [Fact]
        public void ProgressSavedEncrypted()
        {
            Start();
            SaveData.Instance.AddRemoveAdsItem();
            Cleared(0, 0, 1);
            // One hint is spent here, taking the count from 3 to 2.
            OpenStage(0, 1);
            Assert.True(Game.Tap("HintButton"));
            Game.Wait(3);
            DragHint();
            Game.Wait(5);

            // The restart reloads the prefs file, so the clear, the remove-ads item and the spent
            // hint were all saved.
            Start();
            var save = SaveData.Instance;
            Assert.True(save.IsStageClear(0, 1) && save.HasRemoveAdsItem);
            Assert.Equal(2, save.HintItemCount);
            Assert.True(Game.Tap("StartButton"));
            // 2 of 26: stage 0 from Cleared and stage 1 from play.
            Assert.Contains("\"★     2/26\"", Game.Screen());
            var stored = File.ReadAllText(PrefsPath);
            Assert.Contains(SaveData.SaveKeySaveData, stored);
            // The key is in the file but the field name clearInfo is not, so the fields are not
            // stored as plain text.
            Assert.DoesNotContain("clearInfo", stored);

            // Saved with another key: a fresh save, no crash.
            PlayerPrefs.SetString(SaveData.SaveKeySaveData, System.Convert.ToBase64String(Enumerable.Range(1, 48).Select(i => (byte)i).ToArray()));
            // The unreadable value gives a fresh save: home, no clears and the starting 3 hints.
            Start();
            Assert.True(SceneData.IsGameState(SceneData.GameState.Home));
            Assert.Equal(0, SaveData.Instance.GetClearCount());
            Assert.Equal(3, SaveData.Instance.HintItemCount);
        }

        [Fact]
        public void UpdateBonusOnce()
        {
            Start();
            SaveData.Instance.AddClearInfo(0, 0);
            SaveData.Instance.Save();
            Start();
            Assert.DoesNotContain("Thank you for updating", Game.Screen());
            Assert.Equal(3, SaveData.Instance.HintItemCount);

            // A player of an earlier version: clears, but no update history for this one.
            typeof(SaveData).GetField("updatInfoHistory", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(SaveData.Instance, null);
            SaveData.Instance.Save();
            Start();
            Assert.Contains("Thank you for updating", Game.Screen());
            // The bonus takes hints from 3 to 18, 15 more.
            Assert.Equal(18, SaveData.Instance.HintItemCount);
            Assert.True(Game.Tap("OK"));

            // A further relaunch neither shows the dialog nor adds hints.
            Start();
            Assert.DoesNotContain("Thank you for updating", Game.Screen());
            Assert.Equal(18, SaveData.Instance.HintItemCount);
        }
    }
}
