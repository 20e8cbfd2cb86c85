/*
 * Stands in for the ad SDK that the game's AdSwitcher drives: the config loader, interstitial and
 * rewarded-video units, banner and rectangle views, and their size, alignment and margin types.
 * Nothing is shown and no config is fetched: each call prints what it would do. A banner or
 * rectangle load is reported at once as received; an interstitial or video closes on the next
 * frame as watched through, calling the closed handler set at that time.
 */
using System;
using UnityEngine;

/// <summary>
/// The settings of one ad unit, handed back to its handlers.
/// </summary>
public class AdConfig
{
    internal AdConfig()
    {
    }
}

public class AdSwitcherConfigLoader
{
    private static readonly AdSwitcherConfigLoader instance = new AdSwitcherConfigLoader();

    private AdSwitcherConfigLoader()
    {
    }

    public static AdSwitcherConfigLoader Instance
    {
        get { return instance; }
    }

    public void StartLoad(string url)
    {
        StandInLog.Write("ads", "config " + url);
    }
}

public enum BannerAdSize
{
    Size_320x50,
    Size_300x250
}

public enum BannerAdAlign
{
    TopCenter,
    BottomCenter
}

public struct BannerAdMargin
{
    public static readonly BannerAdMargin Zero = new BannerAdMargin();

    public float Top;

    public override string ToString()
    {
        return "top " + Top;
    }
}

/// <summary>
/// An interstitial or rewarded-video unit.
/// </summary>
public class AdSwitcherInterstitial
{
    private readonly string name;
    private readonly AdConfig adConfig = new AdConfig();
    private Action<AdConfig, bool, bool> closedHandler;

    public AdSwitcherInterstitial(AdSwitcherConfigLoader loader, string name, bool isDebugMode)
    {
        this.name = name;
    }

    /// <summary>
    /// The handler gets the unit's config, whether the ad was shown, and whether it was skipped.
    /// </summary>
    public void SetAdClosedHandler(Action<AdConfig, bool, bool> handler)
    {
        closedHandler = handler;
    }

    public void Show()
    {
        StandInLog.Write("ads", "show " + name);
        SdkNextFrame.Run(() =>
        {
            StandInLog.Write("ads", "closed " + name + " (watched through)");
            if (closedHandler != null)
            {
                closedHandler(adConfig, true, false);
            }
        });
    }
}

/// <summary>
/// A banner or rectangle view at a fixed size, aligned on the screen with a margin.
/// </summary>
public class AdSwitcherBannerView
{
    private readonly string name;
    private readonly BannerAdSize size;
    private readonly AdConfig adConfig = new AdConfig();
    private Action<AdConfig, bool> receivedHandler;

    public AdSwitcherBannerView(AdSwitcherConfigLoader loader, string name, BannerAdSize size, BannerAdAlign align, BannerAdMargin margin, bool isDebugMode)
    {
        this.name = name;
        this.size = size;
    }

    public Vector2 GetScreenSize()
    {
        return new Vector2(Screen.width, Screen.height);
    }

    public Vector2 GetSize()
    {
        return size == BannerAdSize.Size_300x250 ? new Vector2(300f, 250f) : new Vector2(320f, 50f);
    }

    /// <summary>
    /// The handler gets the unit's config and whether an ad was received.
    /// </summary>
    public void SetAdReceivedHandler(Action<AdConfig, bool> handler)
    {
        receivedHandler = handler;
    }

    /// <summary>
    /// Loads an ad, showing it once received when show is true.
    /// </summary>
    public void Load(bool show)
    {
        StandInLog.Write("ads", "load " + name + " (received)");
        if (receivedHandler != null)
        {
            receivedHandler(adConfig, true);
        }
        if (show)
        {
            Show();
        }
    }

    public void Show()
    {
        StandInLog.Write("ads", "show " + name);
    }

    public void Hide()
    {
        StandInLog.Write("ads", "hide " + name);
    }

    public void SetPosition(BannerAdAlign align, BannerAdMargin margin)
    {
        StandInLog.Write("ads", "position " + name + " " + align + ", " + margin);
    }
}
