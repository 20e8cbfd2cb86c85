/*
 * Static front for all ad units: the static constructor builds three interstitial units, a 300x250
 * rectangle and a 320x50 bottom banner from one shared config loader, and Initialize loads the
 * config from a URL chosen by device language and computes the rectangle's top margin. Most entry
 * points return early for ad-free buyers; the banner loads only on Japanese devices, and the top
 * interstitial also needs EnableInterstitial.
 */
using System;

public static class AdSwitcher
{
    private static readonly AdSwitcherConfigLoader config;

    public static readonly AdSwitcherInterstitial VideoHint;
    private static readonly AdSwitcherInterstitial InterstitialNext;
    private static readonly AdSwitcherInterstitial InterstitialTop;
    private static readonly AdSwitcherBannerView RectangleClear;
    private static readonly AdSwitcherBannerView Banner;

    public static readonly bool iOSReviewMode = false;
    /// <summary>
    /// Still at its default value when the static constructor builds RectangleClear; the margin
    /// computed by InitRectangle is applied later by the load handler.
    /// </summary>
    private static BannerAdMargin rectangleAdMargin;

    private static readonly Action<AdConfig, bool> NullLoadHandler = (AdConfig config, bool result) => { };
    /// <summary>
    /// Stands in for a null onClose in ShowInterstitialNext.
    /// </summary>
    private static readonly Action<AdConfig, bool, bool> NullCloseHandler = (AdConfig adConfig, bool result, bool isSkip) => { };

    private static IDisposable rectangleLoadObserver;

    /// <summary>
    /// Read once when the class initializes and passed to every ad unit.
    /// </summary>
    private static readonly bool IsDebugMode = UnityEngine.Debug.isDebugBuild;

    static AdSwitcher()
    {
        config = AdSwitcherConfigLoader.Instance;
        VideoHint = new AdSwitcherInterstitial(config, "video_hint", IsDebugMode);
        InterstitialNext = new AdSwitcherInterstitial(config, "interstitial_next", IsDebugMode);
        InterstitialTop = new AdSwitcherInterstitial(config, "interstitial_top", IsDebugMode);
        RectangleClear = new AdSwitcherBannerView(config, "rectangle_clear", BannerAdSize.Size_300x250, BannerAdAlign.TopCenter, rectangleAdMargin, IsDebugMode);
        Banner = new AdSwitcherBannerView(config, "banner", BannerAdSize.Size_320x50, BannerAdAlign.BottomCenter, BannerAdMargin.Zero, IsDebugMode);
        // Interstitials start enabled; turning EnableInterstitial off suppresses only
        // ShowInterstitialTop, not ShowInterstitialNext.
        EnableInterstitial = true;
    }

    private static string JsonUrl
    {
        get
        {
            // for Japanese
            if (UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.Japanese)
            {
                return "https://ads.example/adswitcher/android/default/adswitcher.json";
            }

            else  // others
            {
                return "https://ads.example/adswitcher/android/overseas/adswitcher.json";
            }
        }
    }

    public static bool EnableInterstitial { get; set; }

    public static bool HasRemoveAdsItem { get; set; }

    public static void Initialize()
    {
        // The margin is computed here; a rectangle loaded before Initialize would be positioned
        // with the default margin.
        config.StartLoad(JsonUrl);

        InitRectangle();
    }

    private static void InitRectangle()
    {
        var screenSize = RectangleClear.GetScreenSize();
        var rectangleSize = RectangleClear.GetSize();

        const float position = 0.46f;
        // The ad sits 46% of the way down the free space: with screen height 1920 and rectangle
        // height 250, margin = 0.46 × 1670 = 768.2.
        var margin = position * (screenSize.y - rectangleSize.y);

        rectangleAdMargin = new BannerAdMargin { Top = margin };
    }

    public static void ShowRectangle()
    {
        if (HasRemoveAdsItem)
        {
            return;
        }

        RectangleClear.Show();
    }

    public static void HideRectangle()
    {
        if (HasRemoveAdsItem)
        {
            return;
        }

        try
        {
            RectangleClear.Hide();
        }
        catch (Exception e)
        {
            // Exceptions from Hide are caught and only their stack trace is reported, so the
            // caller continues.
            GAWrapper.LogException(e.StackTrace, false);
        }
    }

    public static void LoadRectangle()
    {
        if (HasRemoveAdsItem)
        {
            return;
        }

        // The handler is set before Load so every successful load moves the rectangle to the
        // computed margin.
        RectangleClear.SetAdReceivedHandler(RectangleReceiveHandler);
        RectangleClear.Load(false);
    }

    private static void RectangleReceiveHandler(AdConfig adConfig, bool result)
    {
        // A failed load leaves the position unchanged.
        if (result)
        {
            RectangleClear.SetPosition(BannerAdAlign.TopCenter, rectangleAdMargin);
        }
    }

    public static void ShowAndLoadBanner()
    {
        if (HasRemoveAdsItem)
        {
            return;
        }

        // for Japanese
        if (UnityEngine.Application.systemLanguage != UnityEngine.SystemLanguage.Japanese)
        {
            // Banners load only for Japanese, the same language test that chooses the config URL.
            return;
        }

        Banner.Load(true);
    }

    public static void ShowInterstitialTop()
    {
        if (HasRemoveAdsItem)
        {
            return;
        }

        if (!EnableInterstitial)
        {
            return;
        }

        InterstitialTop.Show();
    }

    public static void ShowInterstitialNext(Action<AdConfig, bool, bool> onClose = null)
    {
        // Null becomes the no-op handler, but ad-free buyers return below without any handler, so
        // their onClose is never called.
        onClose = onClose ?? NullCloseHandler;

        if (HasRemoveAdsItem)
        {
            return;
        }

        // Each call replaces the previous close handler.
        InterstitialNext.SetAdClosedHandler(onClose);
        InterstitialNext.Show();
    }

    public static void HideBanner()
    {
        // Unlike the other entry points, this runs for ad-free buyers too.
        Banner.Hide();
    }
}
