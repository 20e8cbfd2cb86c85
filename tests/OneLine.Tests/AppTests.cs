using System;
using System.Linq;
using Main.Data;
using Main.Game;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace OneLine.Tests
{
    public class AppTests : GameTest
    {
        /// <summary>
        /// DataSerializer key for the last claim time, in Unix seconds as compared against Now;
        /// tests overwrite it to age a claim before a restart.
        /// </summary>
        private const string LastBonusKey = "1line.dailybonus.lastDailyBonusTime";

        private static bool Logged(string text) => StandInLog.Lines.Any(l => l.StartsWith(text));

        /// <summary>
        /// Looked up on every read, so after a restart it gives the SoundManager of the scene
        /// current at that moment.
        /// </summary>
        private static AudioSource Music => UnityEngine.Object.FindObjectOfType<SoundManager>().GetComponent<AudioSource>();

        /// <summary>
        /// Whole Unix seconds, widened to double to compare with the stored claim time and with
        /// ServerTimeSec.
        /// </summary>
        private static double Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        // Statics a fresh process starts with; a restart in this process keeps them.
        [Fact]
        public void StartShowsHomeWithMainMusicAndDailyBonus()
        {
            Start();
            Assert.True(SceneData.IsGameState(SceneData.GameState.Home));
            Assert.True(Music.isPlaying);
            Assert.Equal("MainBGM", Music.clip.name);
            Assert.Contains("[DailyBonusButton]", Game.Screen());
        }

        [Fact]
        public void SoundSwitchIsKeptAcrossRestarts()
        {
            Start();
            Assert.True(Game.Tap("SoundButton"));
            // Muting drops the volume to exactly 0; the Starts that follow check that the choice
            // is stored and not only held in the scene.
            Assert.Equal(0f, Music.volume);
            Start();
            Assert.Equal(0f, Music.volume);
            Assert.Contains("SoundOffImage", Game.Screen());
            Assert.True(Game.Tap("SoundButton"));
            Start();
            Assert.Equal(1f, Music.volume);
            Assert.Contains("SoundOnImage", Game.Screen());
        }

        [Fact]
        public void StartClickShowsTopInterstitialFromSecondBoot()
        {
            Start();
            StandInLog.Lines.Clear();
            Assert.True(Game.Tap("StartButton"));
            Assert.True(SceneData.IsGameState(SceneData.GameState.LevelSelect));
            // On the very first boot the Start tap alone shows no interstitial, yet it already
            // records that any later boot is a second or later one.
            Assert.False(Logged("[ads] show interstitial_top"));
            Assert.True(PlayerPrefHelper.GetBool(AdManager.SecondOrAfterTimeBoot));
            // Going to background and back is what shows the top interstitial on this first boot.
            Game.Pause();
            Game.Resume();
            Assert.True(Logged("[ads] show interstitial_top"));
            Start();
            // Cleared so the entry logged before the restart can't satisfy the check below; on
            // this boot the Start tap itself shows the ad.
            StandInLog.Lines.Clear();
            Assert.True(Game.Tap("StartButton"));
            Assert.True(Logged("[ads] show interstitial_top"));
        }

        [Fact]
        public void DailyBonusClaimCountsDownFromServerTimeAndComesBack()
        {
            Start();
            var hints = SaveData.Instance.HintItemCount;
            Assert.True(Game.Tap("DailyBonusButton"));
            // The claim lands a moment after the tap, so the test waits a second before reading
            // the hint count and the stored time.
            Game.Wait(1);
            Assert.Equal(hints + 1, SaveData.Instance.HintItemCount);
            Assert.Contains("DailyBonusDialog", Game.Screen());
            Assert.InRange(DataSerializer.GetData<double>(LastBonusKey), Now - 5, Now);
            // Aging the claim by 3700 s leaves 86400 - 3700 = 82700 s, that is 22 h 58 min 20 s,
            // so for the next few seconds the countdown reads 22:58.
            DataSerializer.SetData(LastBonusKey, Now - 3700, true);
            Start();
            Game.Wait(1);
            Assert.Contains("TimeText \"22:58:", Game.Screen());
            // 86410 s is ten seconds past a full day, so after the restart the claim button is
            // back.
            DataSerializer.SetData(LastBonusKey, Now - 86410, true);
            Start();
            Game.Wait(1);
            var start = Now;
            Assert.Contains("[DailyBonusButton]", Game.Screen());
            // A claim a minute after the sync is timed on the running server clock.
            Game.Wait(60);
            Assert.True(Game.Tap("DailyBonusButton"));
            // The stored time follows the server clock as it ran on through the 60 s wait, so it
            // lands near start + 60; the 5 s either side covers sync and wait slack.
            Assert.InRange(DataSerializer.GetData<double>(LastBonusKey), start + 55, start + 65);
        }

        [Fact]
        public void OfflineDailyBonusClaimIsTimedWhenNetworkReturns()
        {
            Start(network: false);
            Assert.True(Game.Tap("DailyBonusButton"));
            Game.Wait(4);
            // Offline there is no server time to stamp the claim with, so nothing is stored and
            // the key still reads 0.
            Assert.Equal(0, DataSerializer.GetData<double>(LastBonusKey));
            Game.Network(true);
            Game.Wait(4);
            // Once the network is back, the pending claim is stamped within a few seconds of now.
            Assert.InRange(DataSerializer.GetData<double>(LastBonusKey), Now - 5, Now + 5);
        }

        [Fact]
        public void ServerClockFollowsWebTimeOnlyWhenOnline()
        {
            Start();
            Game.Wait(1);
            // One second after Start the server clock is synced and close to the local Unix time.
            Assert.InRange(ServerTimeManager.Instance.ServerTimeSec.Value, Now - 5, Now + 5);
            Game.Pause();
            // Pausing drops the server time to null; resuming syncs it again within a second.
            Assert.Null(ServerTimeManager.Instance.ServerTimeSec);
            Game.Resume();
            Game.Wait(1);
            Assert.NotNull(ServerTimeManager.Instance.ServerTimeSec);
            Start(network: false);
            Game.Wait(5);
            // Offline, five seconds pass without a sync, and the value stays null until the
            // network returns.
            Assert.Null(ServerTimeManager.Instance.ServerTimeSec);
            Game.Network(true);
            Game.Wait(4);
            Assert.InRange(ServerTimeManager.Instance.ServerTimeSec.Value, Now - 5, Now + 5);
        }

        [Fact]
        public void PausedSpanIsLeftOutOfStageTime()
        {
            Start();
            SaveData.Instance.IsTutorialNormalFinished = true;
            OpenStage(0, 0);
            Game.Wait(10);
            Game.Pause();
            Game.Wait(30);
            Game.Resume();
            Assert.True(Game.Tap("PauseButton"));
            // Only the 10 s played before the pause count, plus up to 2 s for the steps around it;
            // had the 30 s in background been counted, this would read about 40.
            Assert.InRange(UnityEngine.Object.FindObjectOfType<PauseDialogController>().CurrentPastTime, 10, 12);
        }

        [Fact]
        public void OfflineShopShowsNetworkError()
        {
            Start(network: false);
            Assert.True(Game.Tap("ShopButton"));
            // Offline, the shop opens the network error dialog; its title is looked up through
            // TextData so the check holds in the current language.
            Assert.Contains(TextData.Text(TextData.Label.ErrorMessageNetworkDialogTitle), Game.Screen());
            // Switched back on before dismissing, so the second shop visit reaches billing
            // initialization.
            Game.Network(true);
            Assert.True(Game.Tap("OKButton"));
            Assert.True(Game.Tap("BackButton"));
            Assert.True(Game.Tap("ShopButton"));
            Assert.True(Logged("[billing] initialized"));
        }

        [Fact]
        public void JapaneseShowsJapaneseShopRecommendAndBanner()
        {
            Start("Japanese");
            Assert.True(Game.Tap("ShopButton"));
            var screen = Game.Screen();
            // Shop labels and prices come out localized for Japanese, and this start also loads a
            // banner.
            Assert.Contains("ヒント5個", screen);
            Assert.Contains("¥120", screen);
            Assert.True(Logged("[ads] load banner"));
            Assert.True(Game.Tap("ShopScreen/BackButton"));
            Assert.True(Game.Tap("RecommendButton"));
            Game.Wait(1);
            Assert.Contains("ナンバーブロック", Game.Screen());
            Start();
            // This holds only because Start clears StandInLog, since the banner line logged above
            // is not cleared here; a Start without the Japanese argument loads no banner.
            Assert.False(Logged("[ads] load banner"));
        }

        [Fact]
        public void LockedLevelPurchaseIsDeclinedAndCancelCloses()
        {
            Start();
            Assert.True(Game.Tap("StartButton"));
            Assert.True(Game.Tap("LEVEL 2"));
            // LEVEL 2 is locked on this save and offers its unlock for $0.99.
            Assert.Contains("PriceText \"$0.99\"", Game.Screen());
            Assert.True(Game.Tap("PurchaseButton"));
            Assert.True(Logged("[billing] purchase YOUR_PRODUCT_ID_UNLOCK_LEVEL2: declined"));
            Assert.DoesNotContain("LockedDialog", Game.Screen());
            Assert.False(SaveData.Instance.CanPlay(1));
            Assert.True(Game.Tap("LEVEL 2"));
            // Cancel closes the dialog without any purchase.
            Assert.True(Game.Tap("CancelButton"));
            Assert.DoesNotContain("LockedDialog", Game.Screen());
        }

        [Fact]
        public void PaidPurchaseIsGrantedOnlyWithReadableReceipt()
        {
            Start();
            var hints = SaveData.Instance.HintItemCount;
            Buy("YOUR_PRODUCT_ID_HINT_5", Receipt);
            // A receipt that reads as JSON grants the five hints; the unreadable one below grants
            // nothing.
            Assert.Equal(hints + 5, SaveData.Instance.HintItemCount);
            Buy("YOUR_PRODUCT_ID_HINT_5", "not a receipt");
            Assert.Equal(hints + 5, SaveData.Instance.HintItemCount);
            // Once level 2 is bought, tapping LEVEL 2 opens its stage select instead of the locked
            // dialog.
            Buy("YOUR_PRODUCT_ID_UNLOCK_LEVEL2", Receipt);
            Assert.True(Game.Tap("StartButton"));
            Assert.True(Game.Tap("LEVEL 2"));
            Assert.True(SceneData.IsGameState(SceneData.GameState.StageSelect));
        }

        /// <summary>
        /// Minimal receipt: a JSON object with Store and TransactionID fields.
        /// </summary>
        private const string Receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"t1\"}";

        private static void Buy(string id, string receipt)
        {
            // The product carries the given receipt and goes straight to ProcessPurchase, the call
            // a store makes for a completed purchase.
            var product = new Product(id, ProductType.Consumable, receipt);
            IAPManager.Instance.ProcessPurchase(new PurchaseEventArgs(product));
        }

        [Fact]
        public void HomeOpensRankingAchievementsAndShare()
        {
            Start();
            Assert.True(Game.Tap("RankingButton"));
            Assert.True(Game.Tap("AchievementButton"));
            Assert.True(Game.Tap("ShareButton"));
            Assert.True(Logged("[social] leaderboard UI"));
            Assert.True(Logged("[social] achievements UI"));
            // Share posts TextData text code 1 in the current language.
            Assert.True(Logged("[share] " + TextData.Text(1)));
        }

        [Fact]
        public void PushAndTrackingStartAtBoot()
        {
            Start();
            Assert.True(Logged("[push] StartInit"));
            Assert.True(Logged("[push] EndInit"));
            Assert.True(Logged("[tracking] init"));
            Assert.True(Logged("[tracking] trackAppLaunch"));
        }
    }
}
