/*
 * Stands in for the ad SDK behind AdSwitcher. Nothing is shown: each call prints. A banner load
 * is received at once; an interstitial or video closes on the next frame as watched through.
 */
using System;
using UniRx;
using UnityEngine;

// The settings of one ad unit, handed back to its handlers.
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

// An interstitial or rewarded-video unit.
public class AdSwitcherInterstitial
{
    private readonly string name;
    private readonly AdConfig adConfig = new AdConfig();
    private Action<AdConfig, bool, bool> closedHandler;

    public AdSwitcherInterstitial(AdSwitcherConfigLoader loader, string name, bool isDebugMode)
    {
        this.name = name;
    }

    // handler(config, shown, skipped).
    public void SetAdClosedHandler(Action<AdConfig, bool, bool> handler)
    {
        closedHandler = handler;
    }

    public void Show()
    {
        StandInLog.Write("ads", "show " + name);
        Observable.NextFrame().Subscribe(_ =>
        {
            StandInLog.Write("ads", "closed " + name + " (watched through)");
            if (closedHandler != null)
            {
                closedHandler(adConfig, true, false);
            }
        });
    }
}

// A banner or rectangle view.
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

    // The screen: the root canvas, 720x1280.
    public Vector2 GetScreenSize()
    {
        return new Vector2(720f, 1280f);
    }

    public Vector2 GetSize()
    {
        return size == BannerAdSize.Size_300x250 ? new Vector2(300f, 250f) : new Vector2(320f, 50f);
    }

    // handler(config, received).
    public void SetAdReceivedHandler(Action<AdConfig, bool> handler)
    {
        receivedHandler = handler;
    }

    // Loads an ad, showing it once received when show is true.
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
