/*
 * Drives the home screen. It copies the saved sound flag onto two icons every frame and sends
 * button clicks to other screens through SceneData.ChangeGameState. It also opens the leaderboard,
 * achievement and share views. A click on the recommended-apps button records a pending hint bonus
 * when that button's EnableHintBonus is set, and the next Show(true) uses that flag once to show
 * the hint-added dialog and sound before the top interstitial. The first start click after install
 * only stores a saved flag, so the start interstitial appears from the next click on.
 */
using Main.Data;
using SocialConnector;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace Main.Game
{
    public class HomeRootController : MonoBehaviour
    {
        [SerializeField]
        private Image soundOnImage;

        [SerializeField]
        private Image soundOffImage;

        [SerializeField]
        private RecommendAppsButtonController recommendAppsButton;

        /// <summary>
        /// Set when the recommend screen is opened with EnableHintBonus on. Show(true) clears it,
        /// so the hint-added dialog appears only once for each time it is set.
        /// </summary>
        private bool hasHintCountUpdate;

        private void Awake()
        {
            // Subscribed once in Awake, so it stays in place across Show(true) and Show(false)
            // toggles.
            recommendAppsButton.OnClickEvent += OnRecommendAppsButtonClickEvent;
        }

        private void OnRecommendAppsButtonClickEvent()
        {
            if (recommendAppsButton.EnableHintBonus)
            {
                hasHintCountUpdate = true;
            }
            SceneData.ChangeGameState(SceneData.GameState.Recommend);
        }

        private void Start()
        {
            UpdateInfoManager.Execute();
        }

        private void Update()
        {
            // Polled every frame rather than on change, so the icons follow soundOnFlag whichever
            // code changed it.
            this.soundOnImage.SetActive(SaveData.Instance.soundOnFlag);
            this.soundOffImage.SetActive(!SaveData.Instance.soundOnFlag);
        }

        public void Show(bool enable)
        {
            gameObject.SetActive(enable);
            if (!enable)
            {
                return;
            }
            // Cleared before the dialog is shown, so a second Show(true) does not repeat the
            // dialog and sound.
            if (hasHintCountUpdate)
            {
                hasHintCountUpdate = false;
                SceneData.DialogManager.ShowInfoDialogHintAdded();
                SoundManager.PlaySE(SoundManager.SEType.Hint);
            }
            AdSwitcher.ShowInterstitialTop();
        }

        public void OnStartClick()
        {
            // On the first start click the saved flag is false, so no interstitial is shown and
            // the flag is stored as true. Every later click shows the top interstitial before
            // leaving for level select.
            if (PlayerPrefHelper.GetBool(AdManager.SecondOrAfterTimeBoot))
            {
                AdSwitcher.ShowInterstitialTop();
                SceneData.ChangeGameState(SceneData.GameState.LevelSelect);
            }
            else
            {
                PlayerPrefHelper.SetBool(AdManager.SecondOrAfterTimeBoot, true);
                SceneData.ChangeGameState(SceneData.GameState.LevelSelect);
            }
            // Set after both branches, so it is true from the first start click on.
            AdManager.EnableInterstitialTopByResume = true;
        }

        public void OnSoundButtonClick()
        {
            // Saved at once so the choice survives a restart. Turning sound on restores full
            // volume and plays the select effect, and turning it off only sets the volume to zero.
            SaveData.Instance.soundOnFlag = !SaveData.Instance.soundOnFlag;
            SaveData.Instance.Save();
            if (SaveData.Instance.soundOnFlag)
            {
                SoundManager.SetVolume(1f);
                SoundManager.PlaySE(SoundManager.SEType.Select);
                return;
            }
            SoundManager.SetVolume(0f);
        }

        public void OnRankingButtonClick()
        {
            // Each call makes a new helper through Create() and calls Auth with null before the UI
            // call.
            GameServiceHelper.Create().Auth(null);
            GameServiceHelper.Create().ShowLeaderboardUI();
        }

        public void OnAchivementButtonClick()
        {
            GameServiceHelper.Create().Auth(null);
            GameServiceHelper.Create().ShowAchievementsUI();
        }

        public void OnShopButtonClick()
        {
            SceneData.ChangeGameState(SceneData.GameState.Shop);
        }

        public void OnShareButtonClick()
        {
            SocialConnector.SocialConnector.Share(TextData.Text(1));
        }
    }
}
