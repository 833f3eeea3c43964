/*
 * Checks the hero picker end to end. Each test sets saved keys and ad results, opens a scene and
 * presses buttons by method name through the inherited helpers. It then checks which objects are
 * shown, which keys are saved and which scene is loaded.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class CharacterSelectionTests : GameTest
{
    /// <summary>
    /// The dialogTxt text expected on every outcome in which no video pays out.
    /// </summary>
    const string noReward = "No Reward At the Moment Or No Internet Available!";

    /// <summary>
    /// Passes only if hero number hero alone of the three is shown, the lock image and unlock
    /// button show exactly when locked, and the select button shows exactly when unlocked.
    /// </summary>
    static void AssertHero(int hero, bool locked)
    {
        for (int i = 1; i <= 3; i++) Assert.Equal(i == hero, Shown("hero" + i));
        Assert.Equal(locked, Shown("lockImg"));
        Assert.Equal(locked, Shown("unlockBtn"));
        Assert.Equal(!locked, Shown("selectBtn"));
    }

    [Fact]
    public void OpeningThePickerReadsTheHeroAndPreparesTheAds()
    {
        // Set before Open, because the picker reads this value when it starts.
        GameConstants.activeCharacter = 2;

        Open("CharacterSelection");

        Assert.Equal(2, Script<CharacterSelection>().currentCharacter);
        Assert.Contains("TsAdsManager: AdMob interstitial", Output);
        Assert.Contains("TsAdsManager: AdMob interstitial loading", Output);
        // The video is loaded on opening because there is fill unless a test sets
        // RewardBasedVideoAd.hasFill to false.
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
    }

    [Fact]
    public void BrowsingGoesRoundTheThreeHeroes()
    {
        Open("CharacterSelection");

        // From hero 1, nextCar goes to 2, then 3, wraps to 1 and goes on to 2. Two prevCar presses
        // from 2 go through 1 back to 3. Only hero 1 starts unlocked.
        Run("nextCar");
        AssertHero(2, true);
        Run("nextCar");
        AssertHero(3, true);
        Run("nextCar");
        AssertHero(1, false);
        Run("nextCar");
        AssertHero(2, true);
        Run("prevCar", "prevCar");
        AssertHero(3, true);
    }

    [Fact]
    public void EachHeroShowsItsLockFromItsOwnKeyBothWays()
    {
        // The mummy1 key unlocks hero 2; further down, the mummy2 key unlocks hero 3.
        PlayerPrefs.SetInt(GameConstants.mummy1, 1);
        Open("CharacterSelection");

        Run("nextCar");
        AssertHero(2, false);
        Run("nextCar");
        AssertHero(3, true);
        Run("prevCar");
        AssertHero(2, false);

        PlayerPrefs.SetInt(GameConstants.mummy1, 0);
        PlayerPrefs.SetInt(GameConstants.mummy2, 1);
        // The keys change while hero 2 is shown, and the new locks appear on the next moves, so
        // each move rereads its own hero's key.
        Run("prevCar", "prevCar");
        AssertHero(3, false);
        Run("prevCar");
        AssertHero(2, true);
        Run("nextCar");
        AssertHero(3, false);
    }

    [Fact]
    public void UnlockingAsksForTheAdOrForTheFourthLevel()
    {
        Open("CharacterSelection");
        // Hero 1 has no lock, so unlocking it opens neither panel.
        Run("unlockCharacter");
        Assert.False(Shown("confirmationPanel") || Shown("completionPanel"));

        // Hero 2 asks for a video through the confirmation panel, and hero 3 asks for level four
        // through the completion panel. Either panel hides the lock image until it is closed.
        Run("nextCar", "unlockCharacter");
        Assert.True(Shown("confirmationPanel"));
        Assert.False(Shown("lockImg"));
        Run("toggleConfirmationPanel false");
        Assert.False(Shown("confirmationPanel"));
        Assert.True(Shown("lockImg"));

        Run("nextCar", "unlockCharacter");
        Assert.True(Shown("completionPanel"));
        Assert.False(Shown("lockImg"));
        Run("toggleCompletionPanel false");
        Assert.False(Shown("completionPanel"));
        Assert.True(Shown("lockImg"));
    }

    [Fact]
    public void AWatchedAdMobVideoUnlocksHeroTwo()
    {
        Open("CharacterSelection");
        // Leaving and coming back makes a second picker before the video is shown.
        Run("toMainMenu", "toCharacterSelection", "nextCar", "unlockCharacter", "showAdmobRewardedVideo");

        Assert.Contains("AdMob: rewarded video", Output);
        // The picker left earlier no longer answers the shared video's reward.
        Assert.Single(Output.Split('\n'), line => line.Trim() == "User rewarded with: Mummy 2");
        Assert.Equal(1, Saved(GameConstants.mummy1));
        Assert.False(Shown("confirmationPanel"));
        AssertHero(2, false);
    }

    [Fact]
    public void WithoutAnAdMobVideoOnlyAWatchedUnityAdUnlocks()
    {
        RewardBasedVideoAd.hasFill = false;
        // null means no Unity ad is ready.
        foreach (var result in new ShowResult?[] { ShowResult.Finished, ShowResult.Skipped, ShowResult.Failed, null })
        {
            // Keys are cleared on each pass, so the unlock from the Finished pass does not carry
            // into the others.
            PlayerPrefs.DeleteAll();
            Advertisement.nextResult = result;
            Open("MainMenu");
            Run("toCharacterSelection", "nextCar", "showAdmobRewardedVideo");

            // Only a finished ad saves the key and leaves the dialog text empty.
            var watched = result == ShowResult.Finished;
            Assert.Equal(watched ? 1 : 0, Saved(GameConstants.mummy1));
            Assert.Equal(watched ? "" : noReward, Text("dialogTxt"));
            AssertHero(2, !watched);
        }
    }

    [Fact]
    public void ChoosingAHeroCarriesItToLevelSelection()
    {
        Open("CharacterSelection");
        // Leaving for level selection writes the shown hero to GameConstants.activeCharacter.
        Run("nextCar", "toLevelSelection");

        Assert.Equal(2, GameConstants.activeCharacter);
        Assert.Equal("LevelSelection", Application.loadedLevelName);

        Open("CharacterSelection");
        Run("toMainMenu");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
