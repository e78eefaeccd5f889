/*
 * Drives the level scene through the host's commands and checks the game's rules: level setup from
 * the saved "Level" pref, the start dialog and clock, the countdown, pausing, end-dialog ads and
 * buttons, pickups and drop-offs, the bonus, damage, and the passenger's heading. Begin saves a
 * level, loads scene 2, runs a second of frames and clicks StartOk. Deliver then jumps the car
 * onto a pickup, waits out the pickup, confirms the objective and jumps onto the next drop-off.
 * Each test gets a fresh run from HostTest, so saved prefs and timeScale do not carry between
 * tests.
 */
using UnityEngine;
using Xunit;

public class LevelTests : HostTest
{
    /// <summary>
    /// Both lookups take the first matching component in the current scene, so after a restart they
    /// return the rebuilt scene's objects.
    /// </summary>
    static InGameUI UI => Script<InGameUI>();
    static ParkingScript Car => Script<ParkingScript>();

    /// <summary>
    /// Level 2 is the default; per the first theory it maps to level data k 0, laid out at x 0.
    /// </summary>
    static string Begin(int level = 2) => Run("pref Level " + level, "load 2", "wait 1", "click InGameUI.StartOk");

    /// <summary>Picks the passenger up at z, takes the OK, and drops them at z + 20.</summary>
    static string Deliver(int z) =>
        Run($"move Player 0 0.5 {z}", "wait 2.4", "click InGameUI.ParkingObjective", $"move Player 0 0.5 {z + 20}", "wait 0.4");

    /// <summary>
    /// Saved level 2 selects k 0 with 250 s, and saved level 13 selects k 11 with 700 s. The car is
    /// expected at that level's spawn, (100k, 0.5, 0).
    /// </summary>
    [Theory]
    [InlineData(2, 0, 250f)]
    [InlineData(13, 11, 700f)]
    public void LevelSetupFollowsTheSavedLevel(int level, int k, float time)
    {
        string output = Run("pref Level " + level, "load 2");
        Assert.Equal($"({100 * k}.0, 0.5, 0.0)", Get("ParkingScript.transform.position"));
        Assert.Same(typeof(InGameUI).GetField("level" + (k + 1) + "Parkings").GetValue(UI), Car.parkings);
        Assert.True(UI.Leveltexts[k].activeSelf && UI.Levelsdata[k].activeSelf);
        Assert.Equal(time, UI.TotalGameTime);
        Assert.True(UI.startDiaanim.GetBool("Exit"));
        // Removing "\r" lets the expected pair of lines match even when the console writes Windows
        // line endings.
        Assert.Contains("AdMob: destroy interstitial admob-interstitial-0002\nAdMob: load interstitial admob-interstitial-0002", output.Replace("\r", ""));

        // "wait 0.28" is 14 frames, so Controls is still active after 14 frames and hidden by the
        // 15th.
        Run("wait 0.28");
        Assert.True(Named("Controls").activeSelf);
        Run("wait 0.02");
        Assert.False(Named("Controls").activeSelf);

        // Level 14 is beyond the twelve built levels, so the car stays at its scene position (0,
        // 0.5, -20) and gets no spots.
        Run("pref Level 14", "load 2");
        Assert.Equal("(0.0, 0.5, -20.0)", Get("ParkingScript.transform.position"));
        Assert.Empty(Car.parkings);
    }

    [Fact]
    public void StartOkStartsTheClock()
    {
        Run("pref Level 2", "load 2", "wait 1");
        // Before StartOk the clock text has never been written, so it is still empty.
        Assert.Equal("", Get("InGameUI.TimeRemaining.text"));
        Assert.Equal(250f, UI.TotalGameTime);

        Run("click InGameUI.StartOk");
        Assert.False(UI.startDiaanim.GetBool("Exit"));
        Assert.True(UI.rcccan.GetComponent<Canvas>().enabled);
        Assert.True(Named("Controls").activeSelf && Named("PauseButton").activeSelf);
        Assert.True(UI.TotalGameTime < 250f);
    }

    [Fact]
    public void CountdownShowsWholeSecondsAndEndsOnceAtZero()
    {
        Begin();
        // 250 s minus 10.4 s leaves 239.6 s. The display shows whole seconds, floor 239, which is
        // 3 min 59 s, so "3:59".
        Run("wait 10.4");
        Assert.Equal("3:59", Get("InGameUI.TimeRemaining.text"));

        string output = Run("wait 240");
        Assert.Equal("0:00", Get("InGameUI.TimeRemaining.text"));
        Assert.True(UI.timeupAnim.GetBool("Exit"));
        Assert.Equal(1, Count(output, "sound: failure"));
        // Right after time-up the clock is still running at scale 1. Two seconds later it has
        // stopped (scale 0), and the failure sound is not played a second time.
        Assert.Equal("1", Get("Time.timeScale"));
        output = Run("wait 2");
        Assert.Equal("0", Get("Time.timeScale"));
        Assert.Equal(0, Count(output, "sound: failure"));
    }

    [Fact]
    public void PauseFreezesTimeAndResumeRunsTheClockAgain()
    {
        // Pause clicked before StartOk neither opens the dialog nor stops time.
        Run("pref Level 2", "load 2", "click InGameUI.BtnPause", "wait 3");
        Assert.False(UI.Pauseanim.GetBool("Exit"));
        Assert.Equal("1", Get("Time.timeScale"));
        Run("click InGameUI.StartOk");

        Assert.Contains("Chartboost: show interstitial at Default", Run("click InGameUI.BtnPause"));
        Assert.True(UI.Pauseanim.GetBool("Exit"));
        Run("wait 2");
        Assert.Equal("0", Get("Time.timeScale"));
        Run("click InGameUI.BtnResume", "wait 1");
        Assert.False(UI.Pauseanim.GetBool("Exit"));
        Assert.Equal("1", Get("Time.timeScale"));

        Run("click InGameUI.BtnPause", "wait 1", "click InGameUI.BtnResume", "wait 3");
        Assert.Equal("1", Get("Time.timeScale"));
        float before = UI.TotalGameTime;
        Run("wait 1");
        Assert.True(UI.TotalGameTime < before);

        // Water at (6, 0.5, 70) ends the run, and afterwards pause neither shows an ad nor opens
        // the dialog.
        Run("move Player 6 0.5 70", "wait 0.1");
        Assert.DoesNotContain("Chartboost", Run("click InGameUI.BtnPause"));
        Assert.False(UI.Pauseanim.GetBool("Exit"));
    }

    [Fact]
    public void EndDialogAdsTakeTurns()
    {
        Begin();
        // The first run's end shows Chartboost and the second shows Unity Ads, leaving the shared
        // ad count at 2.
        Assert.Contains("Chartboost: show interstitial at Default", Run("move Player 6 0.5 70", "wait 0.1"));
        Run("click InGameUI.BtnRestart", "wait 1", "click InGameUI.StartOk");
        Assert.Contains("Unity Ads: show", Run("move Player 6 0.5 70", "wait 0.1"));
        Assert.Equal("2", Get("GameManager.Instance.adcount"));
    }

    [Theory]
    [InlineData("BtnRestart", 2)]
    [InlineData("BtnMenu", 0)]
    [InlineData("BtnLevels", 1)]
    [InlineData("BtnNext", 1)]
    public void EndButtonsLoadTheirSceneAndRestoreTime(string button, int scene)
    {
        Begin();
        // Pausing first sets timeScale to 0, so each button is checked for restoring it to 1.
        Run("click InGameUI.BtnPause", "wait 2");
        string output = Run("click InGameUI." + button);
        Assert.Equal(scene.ToString(), Get("Application.loadedLevel"));
        Assert.Equal("1", Get("Time.timeScale"));
        // Only Restart is expected to show the AdMob interstitial.
        Assert.Equal(button == "BtnRestart", output.Contains("AdMob: show interstitial admob-interstitial-0002"));
    }

    [Fact]
    public void TwentyFramesOnAPickupStartThePassengerScene()
    {
        Begin();
        // Moving to z 20 and waiting 0.2 s gives 11 frames on spot 1. One frame at z 10 (box z 8
        // to 12, off the spot z 17 to 23) resets the count. Moving back adds 1 frame and "wait
        // 0.36" adds 18, so there are 19 frames on the spot: not yet kinematic.
        Run("move Player 0 0.5 20", "wait 0.2", "move Player 0 0.5 10", "move Player 0 0.5 20", "wait 0.36");
        Assert.False(Car.GetComponent<Rigidbody>().isKinematic);

        // The 20th frame on the spot starts the passenger scene.
        Run("wait 0.02");
        Assert.True(Car.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Named("Passenger").GetComponent<CharacterMoveClass>().enabled);
        Assert.Equal("Good job now take the passenger to destination ", Car.objectivetext.text);
        Assert.False(Named("Controls").activeSelf);
        Assert.False(Named("Spot1.1").GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void PassengerReachesTheCarAndTheObjectiveOkMovesOn()
    {
        Begin();
        Run("move Player 0 0.5 20", "wait 0.4");
        Assert.False(Car.anim.GetBool("Exit"));
        Run("wait 2");
        Assert.True(Car.anim.GetBool("Exit"));
        Assert.Equal(new Vector3(-5, 0.5f, 60).ToString(), Named("Passenger").transform.position.ToString());

        Run("click InGameUI.ParkingObjective");
        Assert.True(Named("Spot1.2").activeSelf);
        Assert.False(Car.GetComponent<Rigidbody>().isKinematic);
        // Confirming the objective removes the used pickup spot from the scene.
        Assert.Null(Named("Spot1.1"));
        Assert.False(Car.anim.GetBool("Exit"));
    }

    [Fact]
    public void DropOffScoresAndOpensTheDialog()
    {
        Begin();
        Deliver(20);
        Assert.Equal("1000", Get("InGameUI.Score"));
        Assert.True(Car.anim.GetBool("Exit"));
        Assert.Equal("Good job now pick up the passenger from another spot", Get("ParkingScript.objectivetext.text"));
    }

    [Fact]
    public void LastDeliveryCompletesTheLevelOnce()
    {
        Run("pref TotalEarning 500");
        Begin();
        Deliver(20);
        Run("click InGameUI.ParkingObjective");
        string output = Deliver(60) + Run("wait 1");
        Assert.True(UI.sucessDiaAnim.GetBool("Exit"));
        Assert.Equal(1, Count(output, "sound: success"));
        // Completing the level unlocks level 1 and adds 2000 to the 500 already earned, giving
        // 2500.
        Assert.Equal("1\n2500\n", Run("pref unlockLevel", "pref TotalEarning").Replace("\r", ""));

        // With unlockLevel already at 5, completing level 2 again must not lower it.
        Run("pref unlockLevel 5", "click InGameUI.BtnRestart", "wait 1", "click InGameUI.StartOk");
        Deliver(20);
        Run("click InGameUI.ParkingObjective");
        Deliver(60);
        Assert.Equal("5", Run("pref unlockLevel").Trim());
    }

    [Fact]
    public void WaitingPassengerIsLeftAloneWhenTheCarDrivesPast()
    {
        Begin();
        // At x -3 the door spot sits at x -5 and overlaps the waiting passenger at z 20. The
        // passenger's walk is still disabled, so it survives and check stays false.
        Run("move Player -3 0.5 20", "wait 0.1");
        Assert.NotNull(Named("Passenger"));
        Assert.False(CharacterPark.check);
    }

    [Fact]
    public void BonusGivesPointsAndIsGone()
    {
        Begin();
        var bonus = Named("Bonus");
        Assert.Contains("sound: diamond", Run("move Player 6 0.5 30"));
        Assert.Equal("200", Get("InGameUI.Score"));
        Assert.DoesNotContain(bonus, Engine.objects);
    }

    [Fact]
    public void HitsTakeHealthAndTheFourthOrWaterEndsTheRun()
    {
        Begin();
        var health = Car.GetComponent<Damage>().sli;
        // At y 0 the car overlaps the safe ground, which must cost no health.
        Run("move Player 0 0 0", "wait 0.1");
        Assert.Equal(100, health.value);

        // Each wall hit costs 30 health and 200 points. Moving away between hits makes every
        // return a new collision enter.
        Run("move Player 6 0.5 50", "wait 0.1");
        Assert.Equal(70, health.value);
        Assert.Equal("-200", Get("InGameUI.Score"));
        Run("move Player 0 0.5 0", "move Player 6 0.5 50", "move Player 0 0.5 0", "move Player 6 0.5 50", "move Player 0 0.5 0");
        Assert.False(UI.damegedanim.GetBool("Exit"));
        // Four hits would take 100 − 120 = −20, which the slider clamps to 0, ending the run with
        // one failure sound.
        string output = Run("move Player 6 0.5 50", "wait 0.1");
        Assert.Equal(0, health.value);
        Assert.True(UI.damegedanim.GetBool("Exit"));
        Assert.Equal(1, Count(output, "sound: failure"));

        Run("click InGameUI.BtnRestart", "wait 1", "click InGameUI.StartOk", "move Player 6 0.5 70", "wait 0.1");
        Assert.True(UI.damegedanim.GetBool("Exit"));
    }

    [Fact]
    public void PassengerFacesTheSpotBesideTheDoor()
    {
        Begin();
        Run("move Player 10 0.5 40");
        var passenger = Named("Passenger").transform;
        Vector3 way = Named("DoorSpot").transform.position - passenger.position;
        // The passenger's facing, dotted with the unit direction to the door spot, is 1 to four
        // decimals, meaning it faces the spot.
        Assert.Equal(1f, Vector3.Dot(passenger.forward, way * (1 / (float)System.Math.Sqrt(Vector3.Dot(way, way)))), 4);
    }
}
