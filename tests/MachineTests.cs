/*
 * Drives each machine through the real game, one test per behaviour. Each test starts a fresh
 * `Run` at a chosen level, then types stick axes, waits and direct method calls as commands. It
 * then reads transforms, active flags, the story text, the camera target or the log by object
 * name. Tests that go on with `run.Do` depend on the state and timing left by the earlier steps,
 * so the waits in them add up.
 */
using System.Linq;
using com.ootii.Cameras;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Xunit;
using static Run;

/// <summary>The sticks and the machines: excavator, cranes, loader, mixer, forklift.</summary>
public class MachineTests
{
    /// <summary>
    /// Name of the object the `CameraController` anchors on, used to see which machine or character
    /// a handover gave the camera to.
    /// </summary>
    static string Anchor => Object.FindObjectOfType<CameraController>().Anchor.name;

    [Fact]
    public void SticksDriveTheMachinesOnlyAtFullTilt()
    {
        // The ExcvatorVer axis at 0.9 must leave the boom untouched, so less than full tilt does
        // nothing. Three full-tilt axes turn their parts 3.6 degrees in 0.2 s, which is 18 degrees
        // a second.
        Level(1, "axis ExcvatorHor 1", "axis ExcvatorVer 0.9", "axis SCranRotateHor 1", "axis MobilerCranRH -1", "wait 0.2");
        Assert.Equal(3.6f, T("ExcavatorBody").localEulerAngles.y, 1);
        Assert.Equal(0, T("ExcavatorBoom").localEulerAngles.z);
        Assert.Equal(3.6f, T("TowerCraneTop").localEulerAngles.y, 1);
        // MobilerCranRH at -1 gives a raw yaw near 356.4, which `Signed` reads as -3.6.
        Assert.Equal(-3.6f, Signed(T("CraneBody").localEulerAngles.y), 1);
    }

    [Fact]
    public void ExcavatorPartsStopAtTheirLimits()
    {
        // Ten seconds is long enough for every part to reach its stop. Each range allows a small
        // overshoot past the limit, up to 0.41 degrees on the body and 0.31 on the others.
        Level(4, "axis ExcvatorHor 1", "axis ExcvatorVer -1", "axis ArmHandVer 1", "axis ArmHandHor -1", "wait 10");
        Assert.InRange(Signed(T("ExcavatorBody").localEulerAngles.y), 90, 90.41f);
        Assert.InRange(Signed(T("ExcavatorBoom").localEulerAngles.z), -20.31f, -20);
        Assert.InRange(Signed(T("ExcavatorArm").localEulerAngles.z), 10, 10.31f);
        Assert.InRange(Signed(T("ExcavatorBucket").localEulerAngles.z), -90.31f, -90);
    }

    [Fact]
    public void TowerCraneTopTurnsAndTrolleyStopsAtBothEnds()
    {
        // After 20 s turning left, the top reads 320 (that is, -40 as a signed angle) and the
        // trolley rests at its outer stop near 20.
        var run = Level(5, "axis SCranRotateHor -1", "axis SCranRotateVer 1", "wait 20");
        Assert.Equal(320, T("TowerCraneTop").localEulerAngles.y, 0);
        Assert.InRange(T("Trolley").localPosition.x, 20, 20.03f);
        // With the stick reversed for another 20 s, the trolley comes back to its inner stop near
        // 2.
        run.Do("axis SCranRotateVer -1", "wait 20");
        Assert.InRange(T("Trolley").localPosition.x, 1.97f, 2);
    }

    [Fact]
    public void MobileCraneControlsAreShownPerLevel()
    {
        // Level 7 also starts with the controls hidden. They appear only once the crane reaches
        // its destination, as the next test checks.
        Level(1);
        Assert.True(Get("operatingControls").activeSelf);
        Level(2);
        Assert.False(Get("operatingControls").activeSelf);
        Level(7);
        Assert.False(Get("operatingControls").activeSelf);
    }

    [Fact]
    public void MobileCraneTurnsExtendsAndPaysOutWithinLimitsKeepingTheRopeUpright()
    {
        // Right stick turns the body to 90 and raises the boom to about 60. The left stick holds
        // the first extension near 0 and gives a rope scale of about 0.0166.
        var run = Level(1, "axis MobilerCranRH 1", "axis MobilerCraneRV 1", "axis MobilerCraneLH 1", "axis MobilerCraneLV -1", "wait 5");
        Assert.InRange(Signed(T("CraneBody").localEulerAngles.y), 90, 90.41f);
        Assert.InRange(T("CraneBoom").localEulerAngles.z, 60, 60.31f);
        Assert.InRange(T("CraneExtend1").localPosition.x, 0, 0.03f);
        Assert.InRange(T("Rope").localScale.y, 0.01652f, 0.01663f);
        // The rope keeps the body's world yaw. The sum of its x tilt and signed z tilt stays near
        // 0.
        Assert.Equal(T("CraneBody").eulerAngles.y, T("Rope").eulerAngles.y, 1);
        Assert.Equal(0, T("Rope").eulerAngles.x + Signed(T("Rope").eulerAngles.z), 1);
        // Positions are compared as printed strings, so only the shown digits of hook and hook
        // point must match.
        Assert.Equal(T("HookPoint").position.ToString(), T("Hook").position.ToString());
        // Reversing the left stick for 5 s pulls the extension to about -0.1 and shortens the rope
        // scale to about 0.0056.
        run.Do("axis MobilerCraneLH -1", "axis MobilerCraneLV 1", "wait 5");
        Assert.InRange(T("CraneExtend1").localPosition.x, -0.11f, -0.0808f);
        Assert.InRange(T("Rope").localScale.y, 0.0055f, 0.005612f);
    }

    [Fact]
    public void MobileCraneDestinationShowsTheBridgeStoryAndTheDestroyerEndsTheGame()
    {
        // The command calls the trigger handler with the object named Destination, as if the crane
        // had driven into it.
        var run = Level(7, "call MobileTowerCrane.OnTriggerEnter Destination", "wait 0.1");
        Assert.True(Get("operatingControls").activeSelf);
        Assert.StartsWith("Pick bridge", Story);
        run.Do("call MobileTowerCrane.OnTriggerEnter Destroyer", "wait 2.1");
        Assert.True(Get("pnGameOver").activeSelf);
    }

    [Fact]
    public void LoaderSandRisesAndSinksByARunningTotal()
    {
        // One Up adds 0.0068, so two give 0.0136. In a new run, Up then Down by 0.02 gives 0.0068
        // - 0.02 = -0.0132.
        Level(1, "call Loader.LoaderSandUp", "call Loader.LoaderSandUp", "wait 2.1");
        Assert.Equal(0.0136f, T("loaderSand").localPosition.y, 4);
        Level(1, "call Loader.LoaderSandUp", "call Loader.LoaderSandDown 0.02", "wait 2.1");
        Assert.Equal(-0.0132f, T("loaderSand").localPosition.y, 4);
    }

    [Fact]
    public void LoaderUnloadTipsAndClosesThenLevel4GoesOnToTheExcavator()
    {
        // Within 3.1 s the trailer tips to about -48.5 degrees and its door opens to 113. After
        // 4.6 s more, both are back at 0.
        var run = Level(4, "call Loader.UnloadLoader", "wait 3.1");
        Assert.Equal(-48.52f, Signed(T("trailer").localEulerAngles.x), 1);
        Assert.Equal(113, T("trailerDoor").localEulerAngles.z, 0);
        run.Do("wait 4.6");
        Assert.Equal(0, T("trailer").localEulerAngles.x, 1);
        Assert.Equal(0, T("trailerDoor").localEulerAngles.z, 1);
        // Another 2.6 s moves the level on: the excavator takes control and the camera, and the
        // loader is switched off.
        run.Do("wait 2.6");
        Assert.Equal("Load gravel into Mixture", Story);
        Assert.Equal("Excavator", Anchor);
        Assert.True(Get("Excavator").GetComponent<RCC_CarControllerV3>().canControl && !Get("Loader").activeSelf);
    }

    [Fact]
    public void LoaderOnLevel6ShowsRodsAndAtItsDestinationGoesToCarryingThenWelding()
    {
        // Two seconds after the destination, the rods are unloaded and the carrying character
        // takes the camera. About 21.6 s later, welding begins.
        var run = Level(6, "call Loader.OnTriggerEnter Destination", "wait 2");
        Assert.True(Get("rods").activeSelf && Get("carryingChar").activeSelf && !Get("loaderRods").activeSelf);
        Assert.Equal("carryingChar", Anchor);
        run.Do("wait 21.6");
        Assert.True(Get("weldingNow").activeSelf && Get("progressBar").activeSelf && !Get("carryingChar").activeSelf);
        Assert.StartsWith("You have to connect rods", Story);
    }

    [Fact]
    public void LoaderOnLevel10ShowsExtraMaterialsAndAtItsDestinationScrollsTheTextToTheCredits()
    {
        // Two separate runs bracket the 10 s mark. At 9.9 s the credits are still hidden; at 10.1
        // s the text has scrolled to -2937 and the credits replace the gameplay.
        Level(10, "call Loader.OnTriggerEnter Destination", "wait 9.9");
        Assert.True(Get("extraMaterials").activeSelf && !Get("zalrefenCredits").activeSelf);
        Level(10, "call Loader.OnTriggerEnter Destination", "wait 10.1");
        Assert.Equal(-2937, T("animtText").localPosition.x);
        Assert.True(Get("zalrefenCredits").activeSelf && !Get("gameplay").activeSelf);
    }

    [Fact]
    public void MixerOnLevel2ParksAndItsUnloadingHandsOnToTheMobileCrane()
    {
        var run = Level(2, "call Mixture.OnTriggerEnter Destination", "wait 2.2");
        // A w below 0.9 means the part has turned more than 2·acos(0.9), about 51.7 degrees.
        Assert.True(T("rotatePart").localRotation.w < 0.9f);
        // A drag of 200 holds the mixer in place while it unloads.
        Assert.Equal(200, Get("Mixture").GetComponent<Rigidbody>().drag);
        Assert.True(Get("controls").activeSelf && T("btnUnlod").localScale.x < 1);
        Assert.Equal("Press button to fill area", Story);
        run.Do("call Mixture.UnloadMixture", "wait 21.6");
        Assert.Equal(-327.55f, T("fillingConcrete").localPosition.y, 2);
        Assert.Equal("Pick pillar and place on the position", Story);
        Assert.Equal("Hook", Anchor);
        Assert.True(Get("operatingControls").activeSelf && Get("pillarPosition").activeSelf);
    }

    [Fact]
    public void MixerHandsOverToPumpForkliftAndCrane()
    {
        // Each switch gets its own wait before the next, and each handover is checked before
        // moving on.
        var run = Level(7, "call Mixture.SwitchToPump", "wait 8.1");
        Assert.True(Get("pumpControls").activeSelf);
        Assert.Equal("camFollwPart", Anchor);
        run.Do("call Mixture.SwitchToForkLifter", "wait 2.6");
        Assert.True(Get("Forklift").GetComponent<RCC_CarControllerV3>().canControl && !Get("Mixture").GetComponent<RCC_CarControllerV3>().canControl);
        Assert.Equal("Forklift", Object.FindObjectOfType<FreeLookCam>().m_Target.name);
        run.Do("call Mixture.SwitchToCrane", "wait 2.6");
        Assert.False(Get("Mixture").activeSelf);
        // After the switch to the crane, the free-look camera faces angle 0 and keeps at least 30
        // units from walls.
        Assert.Equal(0, Object.FindObjectOfType<FreeLookCam>().m_LookAngle);
        Assert.Equal(30, Object.FindObjectOfType<ProtectCameraFromWallClip>().closestDistance);
    }

    [Fact]
    public void ForkliftStacksEachBoxTurnedAsItsSlotAndFourHandOnToTheLift()
    {
        var run = Level(3);
        // For box i the forks take the box and lift it above -0.7. The thrower then sets its yaw
        // to 30·i, that is 30, 60, 90 and 120 degrees.
        for (int i = 1; i <= 4; i++)
        {
            run.Do("call PalletJack.OnCollisionEnter Box" + i, "wait 1.5");
            Assert.Equal("Forks", T("Box" + i).parent.name);
            Assert.True(T("Forks").localPosition.y > -0.7f);
            run.Do("call PalletJack.OnTriggerEnter Thrower", "wait 2.1");
            Assert.Equal(30 * i, T("Box" + i).eulerAngles.y, 1);
        }
        // Once all four boxes are stacked, the lift prompt and button appear. Falling in the water
        // logs the game-over text straight away, with no wait.
        run.Do("wait 1.5");
        Assert.Equal("Press button to go up", Story);
        Assert.True(Get("goUpButton").activeSelf);
        run.Do("call PalletJack.OnTriggerEnter Water");
        Assert.True(run.Logged("Game Over Fun"));
    }
}
