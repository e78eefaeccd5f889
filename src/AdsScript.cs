/*
 * Copies the inspector ad ids into the ShowAds singleton on Start, then initializes the ad
 * networks once per app run, with ShowAds.isInitialized as the guard. The static methods let other
 * scripts show ads without a reference to this component.
 */
using UnityEngine;
using ChartboostSDK;

public class AdsScript : MonoBehaviour {

    public string AdmobBanner = string.Empty;
    public string AdmobInterstitial = string.Empty;
    public string LeadboltAlert = string.Empty;
    public string LeadboltInterstitial = string.Empty;

    void Start()
    {

      // The ids are copied on every Start. After the first run, only InitializeAdmobInterstitial
      // reads them again, since it uses lcAdmobIntstl on each call.
      ShowAds.Instance.lcAdmobBanner = AdmobBanner;
      ShowAds.Instance.lcAdmobIntstl = AdmobInterstitial;
      ShowAds.Instance.lcLbAlert = LeadboltAlert;
      ShowAds.Instance.lcLbIntstl = LeadboltInterstitial;

      if (!ShowAds.Instance.isInitialized)
      {
        ShowAds.Instance.InitializeAds();
        ShowAds.Instance.isInitialized = true;
      }
    }

	public static void showChartboost () {
	    ShowAds.Instance.ShowChartboost();
        Debug.Log("Show Chartboost Called!");
	}
    public static void ShowAdmobInterstitial()
    {
        Debug.Log("Show Admob Interstitial Called!");
        ShowAds.Instance.ShowAdmobInterstitial();
    }

    public static void showLeadboltAlert() {
      ShowAds.Instance.ShowLeadboltAlert();
        Debug.Log("Show LeadboltAlert Called!");
    }

    public static void ShowLeadboltInterstitial()
    {
        Debug.Log("Show LeadboltInterstitial Called!");
        ShowAds.Instance.ShowLeadboltInterstitial();
    }
}
