/*
 * Checks each level's task scripts through scripted runs on the stub engine: a test starts a
 * level, calls a handler or button method with the named object, waits past the task's duration,
 * and then reads positions, angles, fill, story text and the log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Xunit;
using static Run;

/// <summary>The levels' tasks: boxes, lift and placing, progress, pump, sand, welding, well, and the scenery.</summary>
public class LevelTaskTests
{
    /// <summary>
    /// Reads the fill of the image named fillImage, which both the progress and the welding checks
    /// use.
    /// </summary>
    static float Fill => Get("fillImage").GetComponent<Image>().fillAmount;

    [Fact]
    public void DestroyerRemovesABoxOnLevel3AndABoxAtFinalFillsTheProgressOnLevel1()
    {
        // The Destroyer collision must remove Box1 once the 0.1-second wait lets the deferred
        // destroy run.
        Level(3, "call PickObjects.OnCollisionEnter Destroyer", "wait 0.1");
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Box1");
        // On level 1 a box reaching Final fills the bar to 1 and hides the bar within 2.1 seconds.
        Level(1, "call PickObjects.OnTriggerEnter Final", "wait 2.1");
        Assert.Equal(1, Fill);
        Assert.False(Get("progressBar").activeSelf);
    }

    [Fact]
    public void LiftGoesUpOnItsButtonAndPlacingThePartsCompletesLevel8()
    {
        var run = Level(8, "call SkyScraperLeft.GoUpNow goUpButton", "wait 20.1");
        // After 20.1 seconds the lift has stopped at a local y of 35.59.
        Assert.Equal(35.59f, T("lift").localPosition.y, 2);
        run.Do("wait 3");
        // Positions are compared as two-decimal strings, so Part3 only needs to match its slot to
        // that precision.
        Assert.Equal(T("PartPosition3").position.ToString(), T("Part3").position.ToString());
        Assert.True(run.Logged("Level Complete Fun"));
    }

    [Fact]
    public void OnLevel10TheLiftRisesAtStartAndGoingDownAsksToWalkToTheLoader()
    {
        var run = Level(10, "wait 19");
        Assert.True(Get("thirPersonControls").activeSelf);
        run.Do("call SkyScraperLeft.GoDown", "wait 90.1");
        Assert.Equal(1.72f, T("lift").localPosition.y, 2);
        Assert.Equal("Walk to the loader", Story);
    }

    [Fact]
    public void ProgressOnLevel6StepsByAFifthWithItsLabel()
    {
        Level(6, "call ProgressBar.Progress 100", "wait 2.1");
        // A progress of 100 counts as one fifth, 0.2, and is shown as "20%".
        Assert.Equal(0.2f, Fill, 3);
        Assert.Equal("20%", Get("progressCount").GetComponent<Text>().text);
    }

    [Fact]
    public void PumpTurnsItsPartsThenShowsControlsAndTheBaseTurnsWhileHeld()
    {
        var run = Level(9, "call PumpFiller.StartFilling btnStartFilling", "wait 9.9");
        Assert.False(Get("controls").activeSelf);
        run.Do("wait 0.2");
        Assert.True(Get("controls").activeSelf && Get("interActCollider").GetComponent<BoxCollider>().enabled);
        // The stub's Euler angles lie in 0 to 360, so -54 would read as 306; Signed is applied
        // before the comparison.
        Assert.Equal(-54, Signed(T("part6").localEulerAngles.z), 1);
        run.Do("call PumpFiller.DownPointerLeft", "wait 1", "call PumpFiller.UpPointerLeft", "wait 1");
        // Holding left for one second and then releasing it leaves the base turned by 10 degrees.
        Assert.Equal(10, T("basePart").localEulerAngles.y, 1);
    }

    [Fact]
    public void SandRaisesUpComingOnLevel7()
    {
        var run = Level(7, "call SandParticles.OnParticleCollision UpComing", "wait 10.1");
        Assert.Equal(7.84f, T("UpComing").localPosition.y, 2);
        Assert.Null(Get("UpComing").GetComponent<BoxCollider>());
        Assert.True(run.Logged("Collision with: UpComing"));
    }

    [Fact]
    public void WeldingEachRodLongEnoughStepsProgressAndTheFifthCompletesLevel6()
    {
        // The first contact starts welding; five seconds later the second contact shows sparks,
        // but there is no connection yet.
        var run = Level(6, "call Welding.OnTriggerStay Rod", "wait 5", "call Welding.OnTriggerStay Rod");
        Assert.True(Get("Spark").activeSelf && !run.Logged("Connect"));
        for (int i = 0; i < 5; i++)
            run.Do("call Welding.OnTriggerStay Rod", "wait 6.1", "call Welding.OnTriggerStay Rod", "wait 0.1");
        Assert.Equal("Connect the next one", Story);
        Assert.True(run.Logged("Level Complete Fun"));
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Rod" && o.GetComponent<Collider>() != null);
        run.Do("wait 2");
        // After the fifth rod the fill reads 0.8.
        Assert.Equal(0.8f, Fill, 3);
    }

    [Fact]
    public void WellIsBuiltPieceByPieceAndTheLevelCompletesThreeSecondsAfter()
    {
        var run = Level(5, "call WellConstruction.OnTriggerEnter Well", "wait 1.6");
        // childCount minus 3 equals 3, so Well holds six children after 1.6 seconds.
        Assert.Equal(3, T("Well").childCount - 3);
        Assert.Equal(0.296f, T("WellConstruction").localScale.x, 3);
        Assert.False(Get("Blinking").activeSelf || Get("WellConstruction").GetComponent<MeshRenderer>().enabled);
        Assert.Equal("level5NewCamTarget", Object.FindObjectOfType<FreeLookCam>().m_Target.name);
        Assert.Equal(40, Object.FindObjectOfType<ProtectCameraFromWallClip>().closestDistance);
        Assert.False(run.Logged("Level Complete Fun"));
        run.Do("wait 3");
        Assert.True(run.Logged("Level Complete Fun"));
        // Level 6 stops at step 176 of a larger well: no copies after it, hidden or not.
        run = Level(6);
        // i runs from 3 to 176, adding 174 copies of WellPiece0 under Well before the building
        // starts.
        for (int i = 3; i < 177; i++)
            Object.Instantiate(Get("WellPiece0"), Vector3.zero, Quaternion.identity).transform.SetParent(T("Well"));
        run.Do("call WellConstruction.OnTriggerEnter Well", "wait 92");
        Assert.Equal(177 + 176, T("Well").childCount);
        Assert.True(run.Logged("Level Complete Fun"));
    }

    [Fact]
    public void SceneryScrollsSpinsAndDrawsThePathThroughItsChildren()
    {
        var run = Level(1, "call WayPoints.OnDrawGizmos");
        // The road's texture offset moves half a unit for each second of Time.time.
        Assert.Equal(Time.time * 0.5f, Get("Road").GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x, 2);
        Assert.NotEqual(0, T("Nuts").localEulerAngles.y);
        Assert.NotEqual(0, T("Wheel").localEulerAngles.y);
        // The logged gizmo lines must join (0,0,0) to (5,0,0) and then reach (10,0,0).
        Assert.True(run.Logged("gizmo line (0.00, 0.00, 0.00) to (5.00, 0.00, 0.00)") && run.Logged("to (10.00, 0.00, 0.00)"));
        Assert.False(Get("Point").GetComponent<Point>().Assigned);
    }
}
