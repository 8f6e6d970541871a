/*
 * Wraps the GoogleMobileAd plugin in a component that survives scene loads. Awake caches the Root
 * from the ViewModel object, then, unless NoAd is set, initialises the plugin, creates a hidden
 * smart banner at the bottom centre and preloads an interstitial. Every public method returns at
 * once when NoAd is true, so the flag switches all ad calls off.
 */
using UnityEngine;

public class AdMobUIManager : MonoBehaviour
{
    public bool NoAd;
    private bool IsInterstisialsAdReady = false;
    private GoogleMobileAdBanner _smartBanner;
    private Root _root;

    private void Awake()
    {
        DontDestroyOnLoad(this);
        // Runs before the NoAd check, so a "ViewModel" object with a ViewModel component must
        // exist even when ads are off.
        _root = GameObject.Find("ViewModel").GetComponent<ViewModel>().Root;
        if (NoAd) { return; }
        GoogleMobileAd.Init();

        CreatSmallBanner();
        LoadBigBanner();
    }

    public void LoadBigBanner()
    {
        if (NoAd) { return; }
        GoogleMobileAd.LoadInterstitialAd();
    }

    public void ShowBigBanner()
    {
        if (NoAd) { return; }
        GoogleMobileAd.ShowInterstitialAd();
    }

    public void ShowBanner()
    {
        if (NoAd) { return; }
        // Before the banner has loaded this does nothing, and it never shows a banner twice.
        if (_smartBanner.IsLoaded && !_smartBanner.IsOnScreen)
        {
            _smartBanner.Show();
        }
    }

    public void HideBanner()
    {
        if (NoAd) { return; }
        if (_smartBanner.IsLoaded && _smartBanner.IsOnScreen)
        {
            _smartBanner.Hide();
        }
    }

    public void CreatSmallBanner()
    {
        if (NoAd) { return; }
        _smartBanner = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
        _smartBanner.OnLoadedAction += OnBannerLoadedAction;
        // The banner stays hidden after loading until ShowBanner is called.
        _smartBanner.ShowOnLoad = false;
    }


    void OnBannerLoadedAction(GoogleMobileAdBanner banner)
    {
        Debug.Log("OnBannerLoadedAction");
        // Unsubscribing here means the log line fires only on the first load.
        banner.OnLoadedAction -= OnBannerLoadedAction;
    }

    void OnBannerLoaded()
    {
        Debug.Log("OnBannerLoaded");
        if (NoAd) { return; }
    }

    void OnBannerOpen()
    {
        Debug.Log("OnBannerOpen");
        if (NoAd) { return; }
        // The banner is hidden while the in-game view is visible.
        if (_root.Ingame.Visible)
        {
            HideBanner();
        }
    }

    void OnInterstisialsLoaded()
    {
        Debug.Log("OnInterstisialsLoaded");
        if (NoAd) { return; }
        IsInterstisialsAdReady = true;
    }

    void OnInterstisialsOpen()
    {
        Debug.Log("OnInterstisialsOpen");
        if (NoAd) { return; }
        IsInterstisialsAdReady = false;
    }
}
