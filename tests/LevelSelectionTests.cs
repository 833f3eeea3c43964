/*
 * Tests for the level selection screen. Each test seeds the saved level count, opens the scene,
 * then presses buttons or calls the purchase callback directly, and checks the lock icons, the
 * panels, the chosen level and the loaded scene.
 */
using UnityEngine;
using Xunit;

public class LevelSelectionTests : GameTest
{
    [Fact]
    public void OpeningLiftsTheLocksOfTheOpenLevels()
    {
        // With three levels saved, locks 1 to 3 should hide and locks 4 to 10 should show. The
        // time scale is set to 0 first so the test can see that opening the screen puts it back to
        // 1.
        PlayerPrefs.SetInt(GameConstants.unlockedLevels, 3);
        Time.timeScale = 0f;

        Open("LevelSelection");

        // For example, level 3 gives 3 > 3, which is false, so lock3 must be hidden. Level 4 gives
        // true, so lock4 must be shown.
        for (int level = 1; level <= 10; level++) Assert.Equal(level > 3, Shown("lock" + level));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.Contains("GameAnalytics: screenName:LevelSelection:1", Output);
    }

    [Fact]
    public void OnlyAnOpenLevelCanBePickedAndPlayed()
    {
        PlayerPrefs.SetInt(GameConstants.unlockedLevels, 2);
        Open("LevelSelection");

        // Only two levels are open, so picking level 3 shows the locked panel, hides the select
        // button and leaves activeLevel at the 1 the base constructor set.
        Run("selectLevel 3");
        Assert.True(Shown("levelLockedPanel"));
        Assert.False(Shown("selectBtn"));
        Assert.Equal(1, GameConstants.activeLevel);

        Run("toggleLockPanel false", "selectLevel 2");
        Assert.True(Shown("selectBtn"));
        Assert.Equal(2, GameConstants.activeLevel);

        // Calling toGamePlay only shows the loading screen. The scene changes once "wait 0" lets
        // the pending load run.
        Script<LevelSelection>().toGamePlay();
        Assert.True(Shown("loading"));
        Run("wait 0");
        Assert.Equal("GamePlay", Application.loadedLevelName);
    }

    [Fact]
    public void PanelsOpenAndCloseAndButtonsLeave()
    {
        Open("LevelSelection");
        Run("toggleLockPanel true", "toggleStorePanel true");
        Assert.True(Shown("levelLockedPanel") && Shown("storePanel"));
        Run("toggleLockPanel false", "toggleStorePanel false");
        Assert.False(Shown("levelLockedPanel") || Shown("storePanel"));

        // Each button leaves the screen, so every case opens LevelSelection again before pressing.
        foreach (var (button, scene) in new[] { ("toMainMenu", "MainMenu"), ("toCharacterSelection", "CharacterSelection"), ("toVehicleSelection", "VehicleSelection") })
        {
            Open("LevelSelection");
            Run(button);
            Assert.Equal(scene, Application.loadedLevelName);
        }
    }

    [Fact]
    public void BuyingTheLevelsOpensThemAndClosesTheStore()
    {
        Open("LevelSelection");
        Run("toggleStorePanel true", "toggleLockPanel true");

        // Calling onSuccess directly acts as if the store reported a finished purchase, with both
        // panels open beforehand.
        Script<LevelSelection>().onSuccess(new Sdkbox.Product { name = "Unlock Levels", id = "smg.smr.unlocklevels" });

        // The saved count goes to 60, but only locks 1 to 10 exist to check.
        Assert.Equal(60, Saved(GameConstants.unlockedLevels));
        for (int level = 1; level <= 10; level++) Assert.False(Shown("lock" + level));
        Assert.False(Shown("storePanel") || Shown("levelLockedPanel"));
    }
}
