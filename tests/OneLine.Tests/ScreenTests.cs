// Screens around play: level and stage lists, pause, tutorials, hint, shop, recommended apps.
using System.Linq;
using Main.Data;
using Main.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace OneLine.Tests
{
    /// <summary>
    /// Progress is written with AddClearInfo and saved, then Start relaunches on the same prefs
    /// file so the screens are built from the stored data.
    /// </summary>
    public class ScreenTests : GameTest
    {
        static SaveData Save => SaveData.Instance;

        static void Is(SceneData.GameState state) => Assert.True(SceneData.IsGameState(state));

        /// <summary>
        /// Marks the given stages of one level cleared; nothing is saved until Save.Save().
        /// </summary>
        void Clear(int area, params int[] stages)
        {
            foreach (var s in stages) Save.AddClearInfo(area, s);
        }

        void ClearAll(int areas)
        {
            // Marks all 26 stages of levels 0 to areas-1 cleared.
            for (int a = 0; a < areas; a++) Clear(a, Enumerable.Range(0, 26).ToArray());
        }

        [Fact]
        public void LevelListShowsProgress()
        {
            Start();
            ClearAll(1);
            Clear(1, 0);
            Save.Save();
            Start();
            Assert.True(Game.Tap("StartButton"));
            var screen = Game.Screen();
            // 26 clears of level 1 plus one of level 2 make 27 of 10 × 26 = 260; level 1 shows
            // Perfect, level 2 ★ 1/26, and a level not yet open LOCKED.
            Assert.Contains("\"27/260\"", screen);
            Assert.Contains("\"Perfect\"", screen);
            Assert.Contains("\"★     1/26\"", screen);
            Assert.Contains("\"LOCKED\"", screen);
            Assert.DoesNotContain("AllClearTrophy", screen);
            Assert.True(Game.Tap("BackButton"));
            Is(SceneData.GameState.Home);
            Assert.True(Game.Tap("StartButton"));
            // Splitting on the tag gives one more piece than there are tags, so 11 pieces mean 10
            // level buttons.
            Assert.Equal(10, Game.Screen().Split("[LevelButton").Length - 1);

            ClearAll(10);
            Save.Save();
            Start();
            Assert.True(Game.Tap("StartButton"));
            screen = Game.Screen();
            // With all ten levels cleared: 260/260, the trophy, and no lock left.
            Assert.Contains("\"260/260\"", screen);
            Assert.Contains("AllClearTrophy", screen);
            Assert.DoesNotContain("LOCKED", screen);
        }

        [Fact]
        public void StageSelectOpensUpToAfterHighestCleared()
        {
            Start();
            Clear(0, 2);
            Save.Save();
            Start();
            Assert.True(Game.Tap("StartButton"));
            Assert.True(Game.Tap("LEVEL 1"));
            // With stage index 2 the highest cleared, Stage4 (index 3) is the last open one, so
            // Stage5 cannot be tapped.
            Assert.False(Game.Tap("Stage5"));
            Assert.True(Game.Tap("BackButton"));
            Is(SceneData.GameState.LevelSelect);
            Assert.True(Game.Tap("LEVEL 1"));
            Assert.Equal(26, Game.Screen().Split("[Stage").Length - 1);
            Assert.True(Game.Tap("Stage4"));
            Is(SceneData.GameState.Game);
            Assert.Equal(3, SceneData.StageNumber);
        }

        [Fact]
        public void PauseDialogButtons()
        {
            Start();
            // Stage 0 is cleared so stage index 1 can be opened after the relaunch.
            Clear(0, 0);
            Save.Save();
            Start();
            OpenStage(0, 1);
            Assert.True(Game.Tap("PauseButton"));
            Assert.True(Game.Tap("ResumeButton"));
            Assert.DoesNotContain("PauseDialog", Game.Screen());
            Is(SceneData.GameState.Game);
            Assert.True(Game.Tap("PauseButton"));
            Assert.True(Game.Tap("StageSelectButton"));
            Is(SceneData.GameState.StageSelect);
            // Choosing Stage2 from the list returns to play, where Pause is available again.
            Assert.True(Game.Tap("Stage2"));
            Assert.True(Game.Tap("PauseButton"));
            Assert.True(Game.Tap("HomeButton"));
            Is(SceneData.GameState.Home);
            Assert.DoesNotContain("PauseDialog", Game.Screen());
        }

        [Fact]
        public void TutorialsShowOnceOnTheirFirstStage()
        {
            Start();
            // Two full levels are cleared so that OpenStage can reach the first stage of each
            // tutorial kind.
            ClearAll(2);
            Save.Save();
            var tutorials = new (StageInfo stage, string dialog)[]
            {
                (SceneData.WorldInfo.areas[0].stages[0], "TutorialDialog("),
                (SceneData.FirstStageOfMultiLine, "TutorialMultiLineDialog("),
                (SceneData.FirstStageOfOneWay, "TutorialOneWayDialog("),
            };
            foreach (var (stage, dialog) in tutorials)
            {
                // After OK and a relaunch on the same prefs file the stage opens without any
                // tutorial, so finishing it is kept in the save.
                Start();
                OpenStage(stage.areaNumber, stage.stageNumber);
                Assert.Contains(dialog, Game.Screen());
                Assert.True(Game.Tap("OKButton"));
                Start();
                OpenStage(stage.areaNumber, stage.stageNumber);
                Assert.DoesNotContain("Tutorial", Game.Screen());
            }
        }

        [Fact]
        public void HintOpensShopWhenNoneLeftElseNumbersThreePoints()
        {
            Start();
            // Stage 0 is cleared so stage 1 is open, then every hint is spent and saved.
            Clear(0, 0);
            while (Save.HasHintItem) Save.ConsumeHintItem();
            Save.Save();
            Start();
            OpenStage(0, 1);
            // Hint with none left opens the shop and spends nothing; Back returns to play.
            Assert.True(Game.Tap("HintButton"));
            Is(SceneData.GameState.Shop);
            Assert.Equal(0, Save.HintItemCount);
            Assert.True(Game.Tap("BackButton"));
            Is(SceneData.GameState.Game);

            Save.AddHintItem(3);
            Game.Wait(1);
            Assert.True(Game.Tap("HintButton"));
            Game.Wait(3);
            Assert.Equal(2, Save.HintItemCount);
            var points = SceneData.GameRootController.pointControllers;
            for (int i = 0; i < 3; i++)
            {
                var point = points.First(p => p.pointInfo.position == SceneData.StageInfo.hint[i].position);
                var number = point.GetComponentsInChildren<Text>().First(t => t.name == "RouteNumberText");
                // A point's RouteNumberText may list several order numbers separated by commas, so
                // the check looks for i + 1 among them on each of the first three route points.
                Assert.Contains((i + 1).ToString(), number.text.Split(','));
            }
            // The stage's 4 route points take two hints; a third spends nothing.
            Assert.True(Game.Tap("HintButton"));
            Game.Wait(2);
            Assert.True(Game.Tap("HintButton"));
            Assert.Equal(1, Save.HintItemCount);
            // The third tap neither spends a hint nor opens the shop.
            Is(SceneData.GameState.Game);
        }

        [Fact]
        public void ShopListsItemsVideoAddsHintPurchaseDeclined()
        {
            Start();
            Assert.True(Game.Tap("ShopButton"));
            var screen = Game.Screen();
            foreach (var item in IAPManager.Instance.IAPItemMaster)
            {
                var name = item.Code == IAPItemMaster.ItemElement.NullCode ? "VideoHint" : item.IdUnityIAP;
                // The video item, marked by NullCode, is looked up as VideoHint and the others by
                // their store id; every item is expected on screen except those in the
                // level-unlock category.
                Assert.Equal(item.Category != IAPItemMaster.ItemElement.ItemCategory.UnLockLevel, screen.Contains("[" + name + "]"));
            }
            Save.AddRemoveAdsItem();
            Game.Wait(0.1f);
            // After remove-ads is bought, the REMOVE_ADS entry is gone within Wait(0.1f).
            Assert.DoesNotContain("REMOVE_ADS", Game.Screen());

            var hints = Save.HintItemCount;
            Assert.True(Game.Tap("VideoHint"));
            Assert.Equal(hints + 1, Save.HintItemCount);
            Assert.True(Game.Tap("OKButton"));
            // The billing log shows the purchase declined, so the hint count stays one above the
            // start.
            Assert.True(Game.Tap("YOUR_PRODUCT_ID_HINT_5"));
            Assert.Contains(StandInLog.Lines, l => l.StartsWith("[billing] purchase YOUR_PRODUCT_ID_HINT_5: declined"));
            Assert.Equal(hints + 1, Save.HintItemCount);
            Assert.True(Game.Tap("BackButton"));
            Is(SceneData.GameState.Home);
        }

        [Fact]
        public void RecommendListOpensStoreAndGivesBonusOnce()
        {
            // Offline the list shows no apps, yet leaving it still gives one hint and a Hint
            // added! dialog.
            Start(network: false);
            var hints = Save.HintItemCount;
            Assert.True(Game.Tap("RecommendButton"));
            Assert.DoesNotContain("Number Blocks", Game.Screen());
            Assert.True(Game.Tap("BackButton"));
            Is(SceneData.GameState.Home);
            Assert.Equal(hints + 1, Save.HintItemCount);
            Assert.Contains("\"Hint added!\"", Game.Screen());
            Assert.True(Game.Tap("OKButton"));

            Game.Network(true);
            // Online, once before and once after a relaunch, the list shows the apps, but neither
            // another hint nor the info dialog follows.
            foreach (var restart in new[] { false, true })
            {
                if (restart) Start();
                Assert.True(Game.Tap("RecommendButton"));
                var screen = Game.Screen();
                Assert.Contains("\"Number Blocks\"", screen);
                Assert.Contains("\"Color Tiles\"", screen);
                Assert.True(Game.Tap("BackButton"));
                Assert.Equal(hints + 1, Save.HintItemCount);
                Assert.DoesNotContain("InfoDialog", Game.Screen());
            }
            Assert.True(Game.Tap("RecommendButton"));
            // Tapping an app's entry opens its store page through OpenURL.
            Assert.True(Game.Tap("app1"));
            Assert.Contains("[app] OpenURL https://play.example.com/store/apps/details?id=com.example.numberblocks", StandInLog.Lines);
        }
    }
}
