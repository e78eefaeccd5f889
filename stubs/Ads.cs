// Stand-ins for the ad SDKs (AdMob, Chartboost, Leadbolt's AdController, Unity Ads): no ad is
// fetched or shown; each call prints one line that says what would load, show or be destroyed.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdSize { SmartBanner }

    public enum AdPosition { Top }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdSize size;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.size = size;
            this.position = position;
        }

        public void LoadAd(AdRequest request) { Console.WriteLine("AdMob: load banner " + adUnitId + " (" + size + ", " + position + ")"); }
        public void Show() { Console.WriteLine("AdMob: show banner " + adUnitId + " at the " + position); }
        public void Hide() { Console.WriteLine("AdMob: hide banner " + adUnitId); }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { Console.WriteLine("AdMob: load interstitial " + adUnitId); }
        public void Show() { Console.WriteLine("AdMob: show interstitial " + adUnitId); }
        public void Destroy() { Console.WriteLine("AdMob: destroy interstitial " + adUnitId); }
    }
}

namespace ChartboostSDK
{
    public enum CBLocation { Default }

    public static class Chartboost
    {
        public static void cacheInterstitial(CBLocation location) { Console.WriteLine("Chartboost: cache interstitial at " + location); }
        public static void showInterstitial(CBLocation location) { Console.WriteLine("Chartboost: show interstitial at " + location); }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>
        /// Always true here. In Unity Ads, IsReady stays false until an ad has been fetched, so the
        /// ready path is taken every time.
        /// </summary>
        public static bool IsReady() => true;
        public static void Show() { Console.WriteLine("Unity Ads: show"); }
    }
}

public static class AdController
{
    public const string TYPE_DISPLAY = "display";
    static string section;

    public static void initAdWithSectionId(string sectionId, string type)
    {
        section = sectionId;
        Console.WriteLine("Leadbolt: init " + type + " section " + sectionId);
    }

    public static void loadAd() { Console.WriteLine("Leadbolt: load ad " + section); }
}
