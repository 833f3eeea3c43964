/*
 * Plays the GamePlay scene level by level. Each test sets the level and hero in GameConstants and
 * opens the scene. It then presses buttons, sets the counters that the enemy and player scripts
 * would set, and waits in game time. It checks panels, saved keys, and the analytics and ad lines
 * in the printed output. Waits run whole frames and Invoke calls fire on game time, so pauses and
 * one-second delays can be checked to a tenth of a second.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class GamePlayTests : GameTest
{
    /// <summary>
    /// The level is set before opening because the scene reads GameConstants.activeLevel as it
    /// starts.
    /// </summary>
    static void Play(int level)
    {
        GameConstants.activeLevel = level;
        Open("GamePlay");
    }

    [Fact]
    public void StartingALevelSetsUpTheChosenHeroAndTheLevel()
    {
        GameConstants.activeCharacter = 2;
        // A leftover kill count, set here to check that starting a level clears it to 0.
        GameConstants.enemyDeadCount = 5;

        Play(8);

        var manager = Script<GamePlayManager>();
        Assert.Same(Find("mummy2"), manager.player);
        Assert.Same(Find("arrow2"), manager.arrow);
        Assert.True(Shown("mummy2"));
        Assert.False(Shown("mummy1") || Shown("mummy3"));
        Assert.Equal(0, GameConstants.enemyDeadCount);
        Assert.False(Shown("nextBtn"));
        // Level 8 shows the eighth level and car and puts the hero at start8, (70, 0, 35).
        Assert.True(Shown("level8") && Shown("car8"));
        Assert.Equal(Find("start8").transform.position, manager.player.transform.position);
        Assert.Contains("GameAnalytics: screenName:GamePlay:1", Output);
        Assert.Contains("GameAnalytics: Start GamePlay:Level 8", Output);
    }

    [Fact]
    public void TheBriefingShowsItsTextThenClosesInGameTime()
    {
        Play(4);
        Assert.StartsWith("Somebody stole your Mummy's Sphinx", Text("dialogText"));
        var animator = Find("dialogBox").GetComponent<Animator>();

        // The briefing marks the dialog box's Animator complete at 4.5 game seconds and hides
        // Dialog 1.2 seconds later. At 4.4 seconds the flag is false, at 4.5 it is true, at 5.6
        // Dialog is still shown, and at 5.7 it is hidden.
        Run("wait 4.4");
        Assert.False(animator.GetBool("complete"));
        Run("wait 0.1");
        Assert.True(animator.GetBool("complete"));
        Run("wait 1.1");
        Assert.True(Shown("Dialog"));
        Run("wait 0.1");
        Assert.False(Shown("Dialog"));
    }

    [Fact]
    public void TheBriefingIsHeldWhileTheGameIsPaused()
    {
        Play(1);
        // Pausing sets Time.timeScale to 0, so the ten paused seconds add no game time. The 2
        // seconds before the pause and 2.5 after it make the same 4.5 seconds as in the test
        // above.
        Run("wait 2", "pauseGame", "wait 10");
        Assert.False(Find("dialogBox").GetComponent<Animator>().GetBool("complete"));

        Run("resumeGame", "wait 2.5");
        Assert.True(Find("dialogBox").GetComponent<Animator>().GetBool("complete"));
    }

    [Fact]
    public void TheHerosArrowPointsAtTheObjective()
    {
        Play(1);
        // One frame lets the arrow's script turn it. The rotated forward must match the unit
        // direction from the arrow to the objective to three places.
        Run("wait 0.1");

        var arrow = Find("arrow1").transform;
        var target = Find("objective").transform.position - arrow.position;
        var forward = arrow.rotation * Vector3.forward;
        var length = MathF.Sqrt(target.x * target.x + target.y * target.y + target.z * target.z);
        Assert.Equal(target.x / length, forward.x, 3);
        Assert.Equal(target.y / length, forward.y, 3);
        Assert.Equal(target.z / length, forward.z, 3);
    }

    [Fact]
    public void KillingTheHuntersWinsTheLevelASecondLater()
    {
        Play(1);
        // Three kills win level 1, but the panel appears one second later: it is still hidden at
        // 0.9 and shown at 1.0.
        Run("set enemyDeadCount 3", "wait 0.9");
        Assert.False(Shown("levelCompletePanel"));

        Run("wait 0.1");
        Assert.True(Shown("levelCompletePanel"));
        Assert.Contains("TsAdsManager: Chartboost", Output);
        Assert.Contains("GameAnalytics: Complete GamePlay:Level 1", Output);
        // The win moves activeLevel on to 2 and saves 2 as unlocked.
        Assert.Equal(2, GameConstants.activeLevel);
        Assert.Equal(2, Saved(GameConstants.unlockedLevels));
    }

    [Fact]
    public void WinningLevelFourUnlocksTheVipMummyWithCongratulations()
    {
        // Level four counts destroyed cars, and four win it. Its win saves the mummy2 key, the key
        // the picker reads for hero 3.
        PlayerPrefs.SetInt(GameConstants.unlockedLevels, 4);
        Play(4);
        Run("set carDestructionCount 4", "wait 1");

        Assert.Equal(1, Saved(GameConstants.mummy2));
        Assert.True(Shown("congratsPanel"));
        Assert.Contains("GameAnalytics: Complete GamePlay:Level 4", Output);
    }

    [Fact]
    public void EachLevelBringsItsSecondWaveAndWinsAtItsOwnCount()
    {
        // level, the count that brings the second wave (0: none), the count that wins
        var levels = new (int level, int wave, int win)[]
        {
            (1, 0, 3), (2, 3, 5), (3, 2, 4), (4, 0, 4), (5, 2, 6), (6, 0, 7), (7, 3, 7), (8, 4, 8), (9, 2, 4), (10, 0, 5),
        };
        // Each level opens fresh. For example, in level 2 three kills bring level2Enemy, four
        // leave the panel hidden and five win.
        foreach (var (level, wave, win) in levels)
        {
            Play(level);
            Assert.True(Shown("mummy1") && Shown("level" + level));
            // Level four alone counts cars.
            var counter = level == 4 ? "carDestructionCount" : "enemyDeadCount";
            // Levels 1, 4, 6 and 10 have no second wave.
            if (wave > 0)
            {
                Run($"set {counter} {wave}", "wait 1");
                Assert.True(Shown("level" + level + "Enemy"));
            }
            // One short of the winning count must leave the panel hidden.
            Run($"set {counter} {win - 1}", "wait 1");
            Assert.False(Shown("levelCompletePanel"));
            Run($"set {counter} {win}", "wait 1");
            Assert.True(Shown("levelCompletePanel"), "level " + level);
        }
    }

    [Fact]
    public void AWinRaisesUnlockedLevelsOnlyFromTheNewestOpenLevel()
    {
        // With 5 saved, winning level 2 advances activeLevel to 3 but keeps 5; only winning level
        // 5 raises it to 6.
        PlayerPrefs.SetInt(GameConstants.unlockedLevels, 5);
        Play(2);
        Script<GamePlayManager>().LevelComplete();
        Assert.Equal(3, GameConstants.activeLevel);
        Assert.Equal(5, Saved(GameConstants.unlockedLevels));

        Play(5);
        Script<GamePlayManager>().LevelComplete();
        Assert.Equal(6, Saved(GameConstants.unlockedLevels));
    }

    [Fact]
    public void TheRatePanelShowsOnEveryFourthWinUntilRated()
    {
        Play(1);
        var manager = Script<GamePlayManager>();
        // The panel stays hidden through the first three wins and shows after the fourth.
        for (int win = 1; win <= 4; win++)
        {
            Assert.False(Shown("rateUsPanel"));
            manager.LevelComplete();
        }
        Assert.True(Shown("rateUsPanel"));

        // Rating opens the rate link, saves the rated key and hides the panel. Eight more wins,
        // including the 8th and 12th, then never show it.
        Run("RateUs");
        Assert.Contains("Application: open " + GameConstants.rateUsLink, Output);
        Assert.Equal(1, Saved(GameConstants.rateUs));
        Assert.False(Shown("rateUsPanel"));
        for (int win = 1; win <= 8; win++) manager.LevelComplete();
        Assert.False(Shown("rateUsPanel"));
    }

    [Fact]
    public void ChartboostAndUnityAdsTakeTurnsAfterWinsAndLosses()
    {
        Play(1);
        var manager = Script<GamePlayManager>();
        // A win, a loss and another loss give Chartboost, Unity Ads, Chartboost, so the turn
        // passes on each win or loss together rather than per kind.
        manager.LevelComplete();
        manager.GameOver();
        manager.GameOver();

        var ads = Output.Split('\n').Where(line => line.StartsWith("TsAdsManager: ")).Select(line => line.Trim());
        Assert.Equal(new[] { "TsAdsManager: Chartboost", "TsAdsManager: Unity Ads", "TsAdsManager: Chartboost" }, ads);
    }

    [Fact]
    public void LosingShowsTheFailPanelASecondLaterAndNoWinFollows()
    {
        Play(1);
        // The fail panel waits one second, like the win panel.
        Run("set isLevelFail true", "wait 0.9");
        Assert.False(Shown("levelFailPanel"));
        Run("wait 0.1");
        Assert.True(Shown("levelFailPanel"));
        Assert.Contains("TsAdsManager: Chartboost", Output);
        Assert.Contains("GameAnalytics: Fail GamePlay:Level 1", Output);

        // After a loss, reaching level 1's winning count of three shows no complete panel.
        Run("set enemyDeadCount 3", "wait 1");
        Assert.False(Shown("levelCompletePanel"));
    }

    [Fact]
    public void PauseResumeAndLeaving()
    {
        Play(1);
        Run("pauseGame");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("pausePanel"));
        Run("resumeGame");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("pausePanel"));

        Run("toggleConfirmPanel true");
        Assert.True(Shown("confirmPanel"));
        Run("toggleConfirmPanel false");
        Assert.False(Shown("confirmPanel"));

        // Each button is pressed while paused, and the loaded scene is checked for each one; the
        // time scale being back at 1 is checked once, after the last.
        foreach (var (button, scene) in new[] { ("restartGame", "GamePlay"), ("restartGameWithAd", "GamePlay"), ("toMainMenu", "MainMenu"), ("toMainMenuWithAd", "MainMenu"), ("gotoLevelSelection", "LevelSelection") })
        {
            Play(1);
            Run("pauseGame", button);
            Assert.Equal(scene, Application.loadedLevelName);
        }
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("TsAdsManager: AdMob interstitial", Output);
    }

    [Fact]
    public void AWatchedVideoSkipsTheLevel()
    {
        Play(1);
        // With the ad's result left at Finished, a watched video counts as a win: level 2 becomes
        // active and unlocked, and level selection loads.
        Run("ShowRewardedAd");

        Assert.Equal(2, GameConstants.activeLevel);
        Assert.Equal(2, Saved(GameConstants.unlockedLevels));
        Assert.Equal("LevelSelection", Application.loadedLevelName);
    }

    [Fact]
    public void ASkippedFailedOrMissingVideoOnlyTellsSo()
    {
        // Skipped and failed ads get the same message. A missing ad, for which
        // Advertisement.IsReady is false, gets a shorter one.
        foreach (var (result, message) in new (ShowResult?, string)[]
        {
            (ShowResult.Skipped, "No Reward At the Moment Or No Internet!"),
            (ShowResult.Failed, "No Reward At the Moment Or No Internet!"),
            (null, "No Reward At the Moment"),
        })
        {
            Advertisement.nextResult = result;
            Play(1);
            Run("ShowRewardedAd");
            Assert.Equal(message, Text("rewardText"));
            // An unpaid video leaves both the level and the scene unchanged.
            Assert.Equal(1, GameConstants.activeLevel);
            Assert.Equal("GamePlay", Application.loadedLevelName);
        }
    }
}
