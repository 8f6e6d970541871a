// Stand-in for the mobile ad service: no ads are fetched. The banner loads on the next frame,
// calls OnLoadedAction, and shows and hides; each step prints a line.
using System;
using UnityEngine;

public enum GADBannerSize { SMART_BANNER }

public static class GoogleMobileAd
{
    public static void Init()
    {
        Debug.Log("Ad: init");
    }

    public static void LoadInterstitialAd()
    {
        Debug.Log("Ad: interstitial loaded");
    }

    public static void ShowInterstitialAd()
    {
        Debug.Log("Ad: interstitial shown");
    }

    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        return new GoogleMobileAdBanner();
    }
}

public class GoogleMobileAdBanner
{
    public Action<GoogleMobileAdBanner> OnLoadedAction;
    public bool ShowOnLoad = true;

    public bool IsLoaded { get; private set; }
    public bool IsOnScreen { get; private set; }

    internal GoogleMobileAdBanner()
    {
        Engine.Invoke(Load);
    }

    public void Show()
    {
        IsOnScreen = true;
        Debug.Log("Ad: banner shown");
    }

    public void Hide()
    {
        IsOnScreen = false;
        Debug.Log("Ad: banner hidden");
    }

    private void Load()
    {
        IsLoaded = true;
        Debug.Log("Ad: banner loaded");
        if (OnLoadedAction != null)
        {
            OnLoadedAction(this);
        }
        if (ShowOnLoad)
        {
            Show();
        }
    }
}
