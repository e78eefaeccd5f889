/*
 * Lazily created singleton, not a MonoBehaviour, that wraps the ad SDKs. AdsScript fills the id
 * strings and then calls InitializeAds, which caches a Chartboost interstitial, creates and shows
 * a top smart banner, and loads an AdMob interstitial. The show and hide methods rely on those
 * objects already existing.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using ChartboostSDK;

public class ShowAds {

    private static ShowAds instance;
    public int ShowAdCounter;
    /// <summary>
    /// Set by the loader script so InitializeAds runs only once.
    /// </summary>
    public bool isInitialized;

    public string lcAdmobBanner;
    public string lcAdmobIntstl;
    public string lcLbAlert;
    public string lcLbIntstl;

    BannerView banner;
    public InterstitialAd interstitial;


    private ShowAds()
    {    
    }

    public static ShowAds Instance
    {
        get {
            if (instance == null)
            {
                instance = new ShowAds();
            }
            return instance;
        }
    }
    /// <summary>
    /// The ids must be set before this runs, since the banner and interstitial read them when they
    /// are created.
    /// </summary>
    public void InitializeAds(){
        InitializeChartboost();
            InitializeAdmobBanner();
            InitializeAdmobInterstitial();
    }

    /// <summary>
    /// Shows nothing when no Unity ad is ready, and does not try again later.
    /// </summary>
    public void ShowUnityAd()
    {
        if (UnityEngine.Advertisements.Advertisement.IsReady ())
        {
            UnityEngine.Advertisements.Advertisement.Show ();
        }
    }

    public void InitializeChartboost()
    {
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    public void ShowChartboost()
    {
        Chartboost.showInterstitial(CBLocation.Default);
    }

    public void InitializeAdmobBanner()
    {

        banner = new BannerView(lcAdmobBanner, AdSize.SmartBanner, AdPosition.Top);
        AdRequest request = createAdRequest();
        // Load the banner with the request.
        banner.LoadAd(request);
        banner.Show();
    }

    public void InitializeAdmobInterstitial()
    {
            // Each call destroys the old interstitial and replaces it with a new request, so
            // InGameUI calls it at every level start to have a fresh one ready.
            if (interstitial != null)
                interstitial.Destroy();
            interstitial = new InterstitialAd(lcAdmobIntstl);
            AdRequest request = createAdRequest();
            interstitial.LoadAd(request);
    }

    /// <summary>
    /// Needs an interstitial created first by InitializeAds or InitializeAdmobInterstitial.
    /// </summary>
    public void ShowAdmobInterstitial()
    {
            interstitial.Show();
    }

    /// <summary>
    /// The builder is given no options, so every request carries default settings.
    /// </summary>
    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
                .Build();
    }

    public void VisibleAdmobBanner()
    {
        banner.Show();
    }

    public void HideAdmobBanner()
    {
        banner.Hide();
    }

    /// <summary>
    /// Both of these methods drive the same static AdController, each re-initializing it with its
    /// own section id before loading.
    /// </summary>
    public void ShowLeadboltAlert()
    {
        AdController.initAdWithSectionId(lcLbAlert, AdController.TYPE_DISPLAY);
        AdController.loadAd();
    }

    public void ShowLeadboltInterstitial()
    {
        AdController.initAdWithSectionId(lcLbIntstl, AdController.TYPE_DISPLAY);
        AdController.loadAd();
    }
}
