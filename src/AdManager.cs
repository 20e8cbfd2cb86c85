/*
 * Bootstraps ads: Start enables save-data encryption and marks ad-free buyers in AdSwitcher, then
 * a coroutine waits for FetchReviewMode before initializing AdSwitcher and loading the banner. On
 * resume it fetches review mode again and, if EnableInterstitialTopByResume is set, shows the top
 * interstitial.
 */
using System.Collections;
using Main.Data;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    private static readonly string ReviewModeConfigUrl = "https://config.example/review/" +
                                                         OneLine.Version.BundleVersion;

    public static readonly string SecondOrAfterTimeBoot = "SecondOrAfterTimeBoot";

    public static bool EnableInterstitialTopByResume { get; set; }

    private void Start()
    {
        // This runs ahead of the SaveData read below and before AdSwitcher is initialized.
        DataSerializer.EnableEncryption(Main.Game.Constants.EncryptionKey, Main.Game.Constants.EncryptionIV);
        if (Main.Data.SaveData.Instance.HasRemoveAdsItem)
        {
            AdSwitcher.HasRemoveAdsItem = true;
        }

        StartCoroutine(SetUpAdSwitcher());
    }

    private IEnumerator SetUpAdSwitcher()
    {
        // Yielding the started coroutine waits for it to finish, so Initialize never runs before
        // FetchReviewMode completes.
        yield return StartCoroutine(FetchReviewMode());
        AdSwitcher.Initialize();
        AdSwitcher.ShowAndLoadBanner();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        StartCoroutine(FetchReviewMode());

        if (!EnableInterstitialTopByResume)
        {
            return;
        }

        // pauseStatus is false when the app returns to the foreground, so the interstitial shows
        // on return and not on leaving.
        if (!pauseStatus)
        {
            AdSwitcher.ShowInterstitialTop();
        }
    }

    private IEnumerator FetchReviewMode()
    {
        yield return null;
    }
}
