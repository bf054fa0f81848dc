/*
 * Drives level 1 the way a player does: each test seeds PlayerPrefs, enters the level from the
 * menu through StartLevel, feeds action strings to Do, and then checks canvases, Time.timeScale,
 * saved PlayerPrefs, the shared console log and what PlayGamesPlatform.Instance recorded. Prefs,
 * the log and the game services persist between the steps of one test, so later assertions see the
 * effects of every earlier action.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void LevelPlacesTheSelectedCarAndWaitsPausedWhileTheCameraFollows()
    {
        // The level reads these prefs: SelectedCar 3 spawns "Car 3(Clone)" and CASH 300 shows as
        // "300c".
        PlayerPrefs.SetInt("SelectedCar", 3);
        PlayerPrefs.SetInt("CASH", 300);
        PlayerPrefs.SetInt("CameraLevel", 2);
        PlayerPrefs.SetInt("CameraView", 0);
        StartLevel();
        GameObject car = GameObject.FindGameObjectWithTag("CarGO");
        Assert.Equal("Car 3(Clone)", car.name);
        Assert.Equal(0.5f, car.transform.position.y);
        Assert.Equal(new[] { "Level 1", "300c", "Scores: 0" }, new[] { Text("LevelText"), Text("Cash"), Text("ProgressText") });
        // The level opens paused, so the camera can only be checked after Resume lets frames run.
        Assert.True(Shown("PauseCanvas"));
        Assert.Equal(0, Time.timeScale);
        Do("MenuActions Resume", "frames 300");
        Vector3 camera = GameObject.Find("Camera").transform.position;
        // With CameraLevel 2 and CameraView 0, the camera settles after 300 running frames at z -8
        // and y 1.5, compared to two decimals.
        Assert.Equal(-8, camera.z, 2);
        Assert.Equal(1.5f, camera.y, 2);
    }

    [Fact]
    public void InterstitialComesOnEverySecondLoad()
    {
        StartLevel();
        Assert.DoesNotContain("Interstitial", log.ToString());
        // Regex.Matches counts over the whole log, so the expected values are running totals:
        // after restarts one to four the counts are 0, 1, 1, 2, meaning an ad appears on the
        // second and fourth restart.
        foreach (int shown in new[] { 0, 1, 1, 2 })
        {
            Do("StringToDo Restart", "DoString");
            Assert.Equal(shown, Regex.Matches(log.ToString(), "Interstitial").Count);
        }
    }

    [Fact]
    public void DrivingButtonsShowWhileHeldAndTheBackKeyPauses()
    {
        GameScript level = StartLevel();
        // Each driving button takes level.pressedButton while held and goes back to
        // level.freeButton on release.
        foreach (string button in new[] { "Left", "Right", "Throttle", "Brake", "Clutch", "Handbrake" })
        {
            Do("press " + button);
            Assert.Equal(level.pressedButton, Find<Image>(button).color);
            Do("release " + button);
            Assert.Equal(level.freeButton, Find<Image>(button).color);
        }
        // Resume first, so the pause seen afterwards can only come from the Escape key.
        Do("MenuActions Resume", "key Escape");
        Assert.True(Shown("PauseCanvas"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ResumeRunsTimeUnlessTheStageIsOver()
    {
        StartLevel();
        Do("MenuActions Resume");
        Assert.False(Shown("PauseCanvas"));
        Assert.Equal(1, Time.timeScale);
        // Once the stage has ended, Resume leaves the pause canvas up and time stopped.
        Do("EndDriftStage", "MenuActions Resume");
        Assert.True(Shown("PauseCanvas"));
        Assert.Equal(0, Time.timeScale);
    }

    [Theory]
    [InlineData(1, "280c")]
    [InlineData(0, "200c")]
    public void DriftScoresAddUpAndCountAsCashOnlyInScoreMode(int mode, string cash)
    {
        PlayerPrefs.SetInt("CASH", 200);
        PlayerPrefs.SetInt("GameMode", mode);
        StartLevel();
        Do("AddDriftScores 30", "DriftTaskDoneAction 40", "Bonus 10");
        Assert.Equal("Scores: 80", Text("ProgressText"));
        Assert.Equal(cash, Text("Cash"));
    }

    [Fact]
    public void EachAchievementIsReportedOnceItsGoalIsReached()
    {
        StartLevel();
        Do(Enumerable.Repeat("HitObstacle", 21).Concat(Enumerable.Repeat("Bonus 1", 11)).ToArray());
        // The 11 bonuses of 1 point plus 5000 make a stage score of 5011; ending the stage twice
        // adds it to TotalScores twice, 2 × 5011 = 10022.
        Do("AddDriftScores 5000", "EndDriftStage", "EndDriftStage");
        Assert.Equal(new[] { 21, 11, 10022 }, new[] { "SignsHitted", "BonusHitted", "TotalScores" }.Select(PlayerPrefs.GetInt));
        // After a restart, one more of each event and a stage end must not report any achievement
        // a second time; Assert.Single requires exactly one entry per code.
        Do("StringToDo Restart", "DoString", "HitObstacle", "Bonus 1", "EndDriftStage");
        string[] reported = { "achievement_signs_20", "achievement_bonuses_10", "achievement_scores_5000" };
        Assert.All(reported, code => Assert.Single(Games.achievements, code));
    }

    [Theory]
    [InlineData(0, 500, false)]
    [InlineData(1, 600, true)]
    public void EndOfStageSavesCashAndCountersAndBlocksResume(int mode, int cash, bool report)
    {
        PlayerPrefs.SetInt("CASH", 500);
        PlayerPrefs.SetInt("GameMode", mode);
        StartLevel();
        // Resume runs time before the end; in mode 1 the 100 points also reach cash (500 + 100 =
        // 600), and the Report button exists only in that mode.
        Do("MenuActions Resume", "AddDriftScores 100", "HitObstacle", "EndDriftStage");
        Assert.Equal(new[] { cash, 100, 1 }, new[] { "CASH", "TotalScores", "SignsHitted" }.Select(PlayerPrefs.GetInt));
        Assert.True(Shown("PauseCanvas"));
        Assert.False(Find<Button>("Resume").interactable);
        Assert.Equal(report, GameObject.Find("Report") != null);
    }

    [Fact]
    public void ReportPostsTheScoresToTheLeaderboardAndShowsIt()
    {
        PlayerPrefs.SetInt("GameMode", 1);
        StartLevel();
        // Report needs mode 1 and an ended stage; the posted score is recorded once on the board
        // and also written to the log.
        Do("AddDriftScores 700", "EndDriftStage", "MenuActions Report");
        Assert.Equal(new long[] { 700 }, Games.leaderboards["leaderboard_drift_scores"]);
        Assert.Contains("leaderboard_drift_scores: 700", log.ToString());
    }

    [Theory]
    [InlineData("Restart", "Level 1")]
    [InlineData("Next", "Level 2")]
    [InlineData("Exit", "Menu")]
    public void ConfirmedChoiceLoadsItsSceneBehindTheLoadingCanvas(string choice, string scene)
    {
        GameScript level = StartLevel();
        Do("StringToDo " + choice);
        // Every choice asks first, with the wording "Really <choice>?", and loads nothing until
        // DoString confirms it.
        Assert.Equal("Really " + choice + "?", Text("SureText"));
        Do("DoString");
        Assert.True(level.loadingCanvas.enabled);
        Assert.Equal(scene, Application.loadedLevelName);
        // The first engine object is no longer the old level's object, so the scene was replaced
        // rather than kept.
        Assert.NotSame(level.gameObject, Engine.objects[0]);
    }

    [Fact]
    public void ResetCarPutsItBackOnItsWheels()
    {
        StartLevel();
        Transform car = GameObject.FindGameObjectWithTag("CarGO").transform;
        // The car is turned upside down with some pitch; ResetCar keeps the 90 degree heading,
        // clears pitch and roll, and sets the height to 1.5.
        car.rotation = Quaternion.Euler(10, 90, 180);
        Do("ResetCar");
        Assert.Equal(1.5f, car.position.y);
        Assert.Equal(new Vector3(0, 90, 0), car.eulerAngles);
    }

    [Fact]
    public void TutorialStopsAndRunsTime()
    {
        StartLevel();
        // Resume first, so timeScale is 1 before tutorialPause stops it and tutorialResume runs it
        // again.
        Do("MenuActions Resume", "tutorialPause");
        Assert.Equal(0, Time.timeScale);
        Do("tutorialResume");
        Assert.Equal(1, Time.timeScale);
    }
}
