/*
 * xUnit tests drive the Unity main menu through the HostTest harness. Run sends text commands such
 * as key, click, pref and load and returns their output log, Get reads a value as a string, and
 * started holds the log from the first start. The tests check dialogs through the Exit and NoExit
 * bools on the menu script's two animators. They check ads, sounds, scene loads and saved control
 * choices through the log lines and prefs.
 */
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
    /// <summary>
    /// anim is read as the exit dialog's animator and anim2 as the settings dialog's.
    /// </summary>
    static Animator ExitDialog => Script<MainMenuScript>().anim;
    static Animator SettingsDialog => Script<MainMenuScript>().anim2;

    [Fact]
    public void MenuOpensWithTheSettingsDialogAndStartsTheAdsOnce()
    {
        // The first start loads scene 0, caches and loads the ads, and shows the top banner.
        Assert.Contains("scene 0", started);
        Assert.Contains("Chartboost: cache interstitial at Default", started);
        Assert.Contains("AdMob: load banner admob-banner-0001 (SmartBanner, Top)", started);
        Assert.Contains("AdMob: show banner admob-banner-0001 at the Top", started);
        Assert.Contains("AdMob: load interstitial admob-interstitial-0002", started);
        Assert.True(SettingsDialog.GetBool("Exit"));

        // Setting adcount to 3 before the reload checks that loading scene 0 resets it to 0.
        GameManager.Instance.adcount = 3;
        // With FirstTime stored as 1, the reload leaves settings closed and makes no ad calls, so
        // the ads start only once.
        string again = Run("pref FirstTime 1", "load 0");
        Assert.Equal("0", Get("GameManager.Instance.adcount"));
        Assert.False(SettingsDialog.GetBool("Exit"));
        Assert.DoesNotContain("AdMob", again);
        Assert.DoesNotContain("Chartboost", again);
    }

    [Fact]
    public void BackKeyOpensTheExitDialogNoClosesItYesQuits()
    {
        // Trim drops the trailing newline, so the Back key must log nothing but the click sound.
        Assert.Equal("sound: click", Run("key Escape").Trim());
        Assert.True(ExitDialog.GetBool("Exit"));
        Assert.False(ExitDialog.GetBool("NoExit"));

        Run("click MainMenuScript.NoBtn");
        Assert.False(ExitDialog.GetBool("Exit"));
        Assert.True(ExitDialog.GetBool("NoExit"));

        // Yes quits: the log starts with quit and the engine's quit flag is set.
        Assert.StartsWith("quit", Run("click MainMenuScript.YesBtn"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void PlayLoadsTheLevelSelect()
    {
        Assert.Contains("scene 1", Run("click MainMenuScript.Play"));
        Assert.Equal("1", Get("Application.loadedLevel"));
    }

    [Fact]
    public void RateUsOpensTheStorePage()
    {
        Assert.Contains("open https://play.google.com/store/apps/details?id=com.example.bat.car.driving.simulator", Run("click MainMenuScript.RateUs"));
    }

    [Fact]
    public void SettingsOpensAndClosesItsDialog()
    {
        // The FirstTime pref and reload start settings closed, so only SettingBtn can open it.
        Run("pref FirstTime 1", "load 0", "click MainMenuScript.SettingBtn");
        Assert.True(SettingsDialog.GetBool("Exit"));
        Run("click MainMenuScript.SettingClose");
        Assert.False(SettingsDialog.GetBool("Exit"));
        Assert.True(SettingsDialog.GetBool("NoExit"));
    }

    [Fact]
    public void ControlSchemeChoiceSetsTheCarControllerAndClosesSettings()
    {
        Run("click MainMenuScript.Steering");
        Assert.Equal("False", Get("RCC_Settings.Instance.useAccelerometerForSteering"));
        Assert.Equal("True", Get("RCC_Settings.Instance.useSteeringWheelForSteering"));
        // Each pref prints on its own line, and Replace strips carriage returns so either newline
        // style matches.
        Assert.Equal("1\n0\n1\n", Run("pref MobileControll", "pref TiltCont", "pref Steeringcont").Replace("\r", ""));
        Assert.False(SettingsDialog.GetBool("Exit"));
        Assert.True(SettingsDialog.GetBool("NoExit"));

        Run("load 0", "click MainMenuScript.Tilt");
        Assert.True(RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.False(RCC_Settings.Instance.useSteeringWheelForSteering);
        Assert.False(SettingsDialog.GetBool("Exit"));

        // Clearing prefs means the final Steeringcont of 0 cannot be the 1 left by the Steering
        // click.
        PlayerPrefs.DeleteAll();
        Run("load 0", "click MainMenuScript.Buttons");
        Assert.False(RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.False(RCC_Settings.Instance.useSteeringWheelForSteering);
        Assert.False(SettingsDialog.GetBool("Exit"));
        Assert.Equal("0", Run("pref Steeringcont").Trim());
    }

    [Fact]
    public void ButtonPlaysItsOwnClip()
    {
        // The click sound comes from the button's own ClickSound script.
        Assert.Equal("sound: click", Run("click ClickSound.OnClickSound").Trim());
    }

    [Fact]
    public void AdsScriptShowsEachNetworkWithTheScenesIds()
    {
        Assert.Contains("Chartboost: show interstitial at Default", Run("click AdsScript.showChartboost"));
        Assert.Contains("AdMob: show interstitial admob-interstitial-0002", Run("click AdsScript.ShowAdmobInterstitial"));
        // The alert first sets up its display section and then loads an ad with the same id.
        string alert = Run("click AdsScript.showLeadboltAlert");
        Assert.Contains("Leadbolt: init display section leadbolt-alert-0003", alert);
        Assert.Contains("Leadbolt: load ad leadbolt-alert-0003", alert);
        Assert.Contains("Leadbolt: load ad leadbolt-interstitial-0004", Run("click AdsScript.ShowLeadboltInterstitial"));
    }
}
