/*
 * Tests for the main menu and for the purchase callbacks. They cover the first launch (level count
 * saved, ads started, remove-ads button shown), navigation with the button sound and an
 * interstitial, store links, the escape-key exit panel and the cross-promotion icons. A table of
 * product ids checks what each purchase saves on both the main menu and the level selection
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void OpeningTheMenuFirstSavesLevelOneAndStartsTheServices()
    {
        Open("MainMenu");

        // No level count is set before opening, so the value 1 is written by the menu itself.
        Assert.Equal(1, Saved(GameConstants.unlockedLevels));
        Assert.Contains("Unity Ads: initialized", Output);
        Assert.True(Shown("removeAdsBtn"));
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.Contains("GameAnalytics: screenName:MainMenu:1", Output);
    }

    [Fact]
    public void AReturningPlayerKeepsLevelsAndAPaidPlayerSeesNoRemoveAdsButton()
    {
        // Presetting 5 levels and ad removal shows that opening keeps an existing count instead of
        // resetting it to 1.
        PlayerPrefs.SetInt(GameConstants.unlockedLevels, 5);
        PlayerPrefs.SetInt(GameConstants.removeAds, 1);

        Open("MainMenu");

        Assert.Equal(5, Saved(GameConstants.unlockedLevels));
        Assert.False(Shown("removeAdsBtn"));
    }

    [Fact]
    public void ButtonsGoToTheOtherScreensWithTheButtonSound()
    {
        Open("MainMenu");
        Run("toLevelSelection");
        Assert.Contains("AudioSource: btnSound plays", Output);
        Assert.Contains("Unity Ads: interstitial", Output);
        Assert.Equal("LevelSelection", Application.loadedLevelName);

        // A player who bought ad removal goes on without the interstitial.
        PlayerPrefs.SetInt(GameConstants.removeAds, 1);
        Open("MainMenu");
        Run("toLevelSelection");
        // Output builds up over the whole test, so exactly one interstitial line means the second
        // trip, made after ad removal was saved, added none.
        Assert.Single(Output.Split('\n'), line => line.Trim() == "Unity Ads: interstitial");
        Assert.Equal("LevelSelection", Application.loadedLevelName);

        Open("MainMenu");
        Run("toCharacterSelection");
        Assert.Equal("CharacterSelection", Application.loadedLevelName);

        Open("MainMenu");
        Run("toVehicleSelection");
        Assert.Equal("VehicleSelection", Application.loadedLevelName);
        // After moving to the vehicle selection, a CharacterSelection script must be among the
        // loaded objects.
        Assert.NotNull(Script<CharacterSelection>());
    }

    [Fact]
    public void StoreButtonsOpenTheirPages()
    {
        Open("MainMenu");
        // Each of the three commands should print an open line for its own link constant.
        Run("RateUs", "Marketing", "MoreApps");

        Assert.Contains("Application: open " + GameConstants.rateUsLink, Output);
        Assert.Contains("Application: open " + GameConstants.marketingLink, Output);
        Assert.Contains("Application: open " + GameConstants.moreAppsLink, Output);
    }

    [Fact]
    public void EscapeShowsTheExitPanelOnlyWhileThePolicyPanelIsOn()
    {
        Open("MainMenu");
        // policyPanelOn starts false from the base constructor, so Escape must leave the exit
        // panel hidden.
        Run("key Escape");
        Assert.False(Shown("exitPanel"));

        Run("set policyPanelOn true", "key Escape");
        Assert.True(Shown("exitPanel"));
        Assert.Contains("TsAdsManager: Chartboost", Output);

        // NoResumePlay only closes the panel, while YesExit quits the application.
        Run("NoResumePlay");
        Assert.False(Shown("exitPanel"));
        Run("YesExit");
        Assert.Contains("Application: quit", Output);
    }

    [Fact]
    public void CrossPromotionShowsTheIconsAndOpensTheirLinks()
    {
        Open("MainMenu");
        var marketing = Script<Marketing>();
        // The first three buttons must show the first three sprites from icons, as the same
        // objects.
        for (int i = 0; i < 3; i++) Assert.Same(marketing.icons[i], marketing.buttons[i].GetComponent<Image>().sprite);

        // The link numbers count from 1, so 1 opens links[0] and 3 opens links[2]. Number 4 falls
        // to the "MarketingLink Default" output, and links[1] must never appear because 2 is not
        // pressed.
        Run("marketingLink 1", "marketingLink 3", "marketingLink 4");

        Assert.Contains("Application: open https://play.google.com/store/apps/details?id=" + marketing.links[0], Output);
        Assert.Contains("Application: open https://play.google.com/store/apps/details?id=" + marketing.links[2], Output);
        Assert.Contains("MarketingLink Default", Output);
        Assert.DoesNotContain(marketing.links[1], Output);
    }

    [Fact]
    public void BuyingEverythingOnTheMenuGrantsItAndHidesRemoveAds()
    {
        Open("MainMenu");

        Script<MainMenu>().onSuccess(new Sdkbox.Product { name = "Unlock All", id = "smg.smr.unlockall" });

        Assert.Equal(1, Saved(GameConstants.removeAds));
        Assert.Equal(1, Saved(GameConstants.mummy1));
        Assert.Equal(1, Saved(GameConstants.mummy2));
        Assert.Equal(60, Saved(GameConstants.unlockedLevels));
        Assert.False(Shown("removeAdsBtn"));
        Assert.Contains("Toast: All Levels Unlocked", Output);
        Assert.Contains("GameAnalytics: InAppPurchase:unlockAll:1", Output);
    }

    [Fact]
    public void EachProductGrantsWhatItNamesOnBothScreens()
    {
        // id, removeAds, unlockedLevels, both mummies
        var products = new (string id, int removeAds, int levels, int mummies)[]
        {
            ("android.test.purchased", 1, 60, 0),
            ("smg.smr.removeads", 1, 1, 0),
            ("smg.smr.unlockselection", 0, 1, 1),
            ("smg.smr.unlocklevels", 0, 60, 0),
            ("smg.smr.unlockall", 1, 60, 1),
            ("some.other.product", 1, 1, 0),
        };
        // Every product is bought once on each screen. For example, smg.smr.unlockselection must
        // save removeAds 0, one level and both mummies as 1.
        foreach (var (id, removeAds, levels, mummies) in products)
        {
            foreach (var scene in new[] { "MainMenu", "LevelSelection" })
            {
                // Clearing the saved values keeps one case's grants from leaking into the next.
                // The level count is then set back to 1 as the baseline.
                PlayerPrefs.DeleteAll();
                PlayerPrefs.SetInt(GameConstants.unlockedLevels, 1);
                Open(scene);
                var product = new Sdkbox.Product { name = id, id = id };
                if (scene == "MainMenu") Script<MainMenu>().onSuccess(product);
                else Script<LevelSelection>().onSuccess(product);

                Assert.Equal(removeAds, Saved(GameConstants.removeAds));
                Assert.Equal(levels, Saved(GameConstants.unlockedLevels));
                Assert.Equal(mummies, Saved(GameConstants.mummy1));
                Assert.Equal(mummies, Saved(GameConstants.mummy2));
                // The unknown id still saves removeAds as 1, yet the main menu is expected to keep
                // its button. On level selection, lock10 shows unless 60 levels were granted.
                if (scene == "MainMenu")
                    Assert.Equal(removeAds == 1 && id != "some.other.product", !Shown("removeAdsBtn"));
                else
                    Assert.Equal(levels != 60, Shown("lock10"));
            }
        }
    }
}
