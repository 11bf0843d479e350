/*
 * Drives the stub engine through scripted runs and checks the game's flow from splash to the end
 * of a level. Each test builds a Run from command strings such as "wait 2.9", "call Class.Method
 * arg" or "pref Key value", continues the same run with Do, and then asserts on logged lines,
 * active flags, Preferences values and Time. Waits are chosen just below and just above each
 * delay, so one assertion shows the event has not happened yet and the next shows that it has.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Run;

/// <summary>Splash, menus, level choice, loading and the game session's rules.</summary>
public class GameFlowTests
{
    [Fact]
    public void SplashStartsBusyIndicatorAndLoadsMainMenuAfterThreeSecondsKeepingOneMusicObject()
    {
        // 2.9 seconds falls short of the three-second splash, so MainMenu must not be loaded yet;
        // the extra 0.2 brings the run to 3.1, past the delay.
        var run = new Run("wait 2.9");
        Assert.True(run.Logged("busy indicator started"));
        Assert.False(run.Logged("scene loaded: MainMenu"));
        run.Do("wait 0.2");
        Assert.True(run.Logged("scene loaded: MainMenu"));
        // Exactly one GameMusic must exist after the scene change, so the music object is neither
        // lost nor duplicated.
        Assert.Single(Engine.Objects, o => o.name == "GameMusic");
    }

    [Fact]
    public void MainMenuButtons()
    {
        // The four-second wait clears the splash, so MainMenuUI's buttons are live before the
        // first call.
        var run = new Run("wait 4", "call MainMenuUI.btn_help");
        Assert.True(run.Logged("ads: banner shown"));
        Assert.True(Get("helpScreen").activeSelf && !Get("MainMenu").activeSelf);
        run.Do("call MainMenuUI.btn_help_Back", "call MainMenuUI.btn_Exit");
        Assert.True(Get("MainMenu").activeSelf && Get("exit_Panel").activeSelf);
        run.Do("call MainMenuUI.btn_Exit_No", "call MainMenuUI.btn_More_Fun", "call MainMenuUI.btn_RateUs", "call MainMenuUI.btn_RemoveAds");
        Assert.False(Get("exit_Panel").activeSelf);
        Assert.True(run.Logged("URL opened: https://example.com/more-fun") && run.Logged("URL opened: https://example.com/rate-us"));
        run.Do("call MainMenuUI.btn_Play");
        Assert.True(Get("panelLevel").activeSelf && !Get("MainMenu").activeSelf);
        run.Do("call MainMenuUI.btn_Exit", "call MainMenuUI.btn_Exit_Yes", "wait 1");
        Assert.True(run.Logged("quit") && Engine.Quitting);
    }

    [Fact]
    public void LockedLevelDoesNothingAndUnlockedOneLoads()
    {
        // With LevelUnlock at 3, level 4 is above the unlocked range and is refused, so Level
        // keeps its value of 1 and no loading scene appears.
        var run = new Run("pref LevelUnlock 3", "wait 4", "call MainMenuUI.btn_Play", "call LevelSelection.btn_Level 4", "wait 1");
        Assert.False(run.Logged("scene loaded: LoadingScene"));
        Assert.Equal(1, Preferences.Instance.Level);
        run.Do("call LevelSelection.btn_Level 3", "wait 0.1");
        Assert.Equal(3, Preferences.Instance.Level);
        Assert.True(run.Logged("scene loaded: LoadingScene"));
    }

    [Fact]
    public void LoadingFillsTheBarThenShowsBlackScreenAndGamePlay()
    {
        // Six seconds into loading, the bar must be only part filled and GamePlay not yet loaded;
        // six more, twelve in all, must reach it.
        var run = new Run("wait 4", "call MainMenuUI.btn_Play", "call LevelSelection.btn_Level 1", "wait 6");
        Assert.True(run.Logged("ads: banner hidden"));
        Assert.InRange(Get("fillImage").GetComponent<Image>().fillAmount, 0.1f, 0.99f);
        Assert.False(run.Logged("scene loaded: GamePlay"));
        run.Do("wait 6");
        Assert.True(run.Logged("shown: blackScreen") && run.Logged("scene loaded: GamePlay"));
    }

    [Fact]
    public void WaitCoverFadesAtStartOrOnlyAfterALoadedInterstitialCloses()
    {
        // A plain start on level 1 leaves the cover hidden; the second run instead marks the
        // interstitial as loaded before the level starts.
        Level(1);
        Assert.False(Get("pnPleaseWait").activeSelf);
        var run = new Run("wait 4", "call MainMenuUI.btn_Play", "call LevelSelection.btn_Level 1");
        ZalrefenSdk.Instance.DoneWithAds = InterstitalState.Loaded;
        run.Do("wait 15");
        Assert.True(Get("pnPleaseWait").activeSelf);
        // Only once the interstitial reports Closed does the cover go, here within 1.1 seconds.
        ZalrefenSdk.Instance.DoneWithAds = InterstitalState.Closed;
        run.Do("wait 1.1");
        Assert.False(Get("pnPleaseWait").activeSelf);
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestartsIt()
    {
        var run = Level(1, "call GameManager.btn_pause", "wait 1");
        // Time.time is captured after pausing; with timeScale at 0, another second of waiting must
        // leave it unchanged.
        float paused = Time.time;
        Assert.True(Get("pnPause").activeSelf && Time.timeScale == 0);
        run.Do("wait 1");
        Assert.Equal(paused, Time.time);
        run.Do("call GameManager.btn_resume", "wait 1");
        Assert.True(!Get("pnPause").activeSelf && Get("pnGamePlay").activeSelf && Time.time > paused);
    }

    [Fact]
    public void LevelCompleteAfterThreeSecondsUnlocksTheNextLevelAndNextPlaysIt()
    {
        // Three MissionDone calls finish level 9; the panel must still be hidden at 2.9 seconds
        // and shown at 3.1.
        var run = Level(9, "call PumpFiller.MissionDone", "call PumpFiller.MissionDone", "call PumpFiller.MissionDone", "wait 2.9");
        Assert.False(Get("pnLevelComplete").activeSelf);
        run.Do("wait 0.2");
        Assert.True(Get("pnLevelComplete").activeSelf && Get("nextButton").activeSelf);
        Assert.Equal(10, Preferences.Instance.LevelUnlock);
        // Thirteen seconds covers the twelve that the loading test needs before GamePlay appears.
        run.Do("call GameManager.btn_Next", "wait 13");
        Assert.Equal(10, Preferences.Instance.Level);
        Assert.True(Get("Level10").activeSelf);
    }

    [Fact]
    public void OnTheLastLevelNextIsHiddenAndStaysOnIt()
    {
        // Next is hidden on level 10, and pressing it anyway reloads the loading scene with Level
        // still 10.
        var run = Level(10, "call GameManager.LevelComplete", "wait 3.1");
        Assert.False(Get("nextButton").activeSelf);
        run.Do("call GameManager.btn_Next", "wait 0.1");
        Assert.Equal(10, Preferences.Instance.Level);
        Assert.True(run.Logged("scene loaded: LoadingScene"));
    }

    [Fact]
    public void ReplayingALowerLevelUnlocksNothing()
    {
        new Run("pref LevelUnlock 5", "wait 4", "call MainMenuUI.btn_Play", "call LevelSelection.btn_Level 2", "wait 13",
            "call GameManager.LevelComplete", "wait 3.1");
        Assert.True(Get("pnLevelComplete").activeSelf);
        // Completing level 2 with 5 unlocked leaves the unlock at 5 rather than lowering it to 3.
        Assert.Equal(5, Preferences.Instance.LevelUnlock);
    }

    [Fact]
    public void FirstOfGameOverAndLevelCompleteWinsAndPauseIsRefusedAfterCompletion()
    {
        // Both orders of GameOver and LevelComplete are run, and in each the first call's panel is
        // the one shown.
        Level(1, "call GameManager.GameOver", "call GameManager.LevelComplete", "wait 3.1");
        Assert.True(Get("pnGameOver").activeSelf && !Get("pnLevelComplete").activeSelf);
        Level(1, "call GameManager.LevelComplete", "call GameManager.GameOver", "call GameManager.btn_pause", "wait 3.1");
        Assert.True(Get("pnLevelComplete").activeSelf && !Get("pnGameOver").activeSelf && !Get("pnPause").activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BlinkingScreenLinksMainMenuAndReplay()
    {
        var run = Level(1, "call GameManager.BlinkingScreen", "wait 1");
        Assert.True(Get("fadScreen").activeSelf && run.Logged("animation played: FadInOut"));
        run.Do("wait 3.1");
        Assert.False(Get("fadScreen").activeSelf);
        run.Do("call GameManager.btn_moreFun", "call GameManager.btn_rate_Now", "call GameManager.btn_MainMenu", "wait 0.1");
        Assert.True(run.Logged("more-fun") && run.Logged("rate-us") && run.Logged("scene loaded: MainMenu"));
        run = Level(1, "call GameManager.btn_Replay", "wait 0.1");
        Assert.True(run.Logged("scene loaded: LoadingScene"));
    }

    [Fact]
    public void OnlyTheChosenLevelsRootIsShown()
    {
        Level(3);
        Assert.Equal(new[] { 3 }, Enumerable.Range(1, 10).Where(i => Get("Level" + i).activeSelf));
    }

    [Fact]
    public void BriefingPlacesThePlayersAndSlidesTheStoryInAndOut()
    {
        var run = Level(1);
        Assert.Equal("(10.00, 0.00, 10.00) (20.00, 0.00, 10.00)", T("Mixture").position + " " + T("Loader").position);
        Assert.True(Get("Mixture").GetComponent<RCC_CarControllerV3>().canControl);
        Assert.Equal("Level 1: drive to the highlighted place", Story);
        Assert.True(Get("missionPanel").activeSelf);
        run.Do("call MissionAI.HideBriefening", "wait 0.6");
        Assert.False(Get("missionPanel").activeSelf);
        // After 0.6 seconds the story panel's child must sit at a local y of 1601, to two
        // decimals.
        Assert.Equal(1601, T("panelChild").localPosition.y, 2);
    }
}
