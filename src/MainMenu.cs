/*
 * Runs the main menu. On first launch it seeds the saved unlocked count with 1, initialises Unity
 * Ads, and hides the remove-ads button once ad removal has been bought. Buttons lead to other
 * scenes or open store links, and going to level selection shows an ad unless ads were removed.
 * Escape opens an exit panel only while GameConstants.policyPanelOn is set, and onSuccess records
 * store purchases in PlayerPrefs.
 */
using UnityEngine.Advertisements;
using UnityEngine;

public class MainMenu : MonoBehaviour {

    public AudioSource btnSound;
    public GameObject exitPanel;
    public GameObject removeAdsBtn;
    // Use this for initialization

    void Start()
    {
        Time.timeScale = 1f;
        // The default is written only when the key is missing, so existing progress is not reset
        // to 1 here.
        if (PlayerPrefs.HasKey(GameConstants.unlockedLevels))
        {

        }
        else
        {
            PlayerPrefs.SetInt(GameConstants.unlockedLevels, 1);
        }
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        if(PlayerPrefs.GetInt(GameConstants.removeAds, 0) == 1)
        {
            removeAdsBtn.SetActive(false);
        }
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Analytics.LogScreen("MainMenu");
    }

    void Update()
    {
        // Escape is read as a key release, so the ad and the exit panel fire once per press rather
        // than on every frame the key is held.
        if(GameConstants.policyPanelOn && Input.GetKeyUp(KeyCode.Escape))
        {
            TsAdsManager.ShowChartboost();
            toggleExitScreen(true);
        }
    }

    public void toLevelSelection()
    {
        btnSound.Play();
        // The removeAds key defaults to 0, so a player who never bought ad removal sees the ad
        // before the scene change.
        if (PlayerPrefs.GetInt(GameConstants.removeAds, 0) != 1)
        {
            Advertisement.Show();
        }

        Application.LoadLevel("LevelSelection");
    }

    public void toVehicleSelection()
    {
        btnSound.Play();
        Application.LoadLevel("VehicleSelection");
    }

    public void toCharacterSelection()
    {
        btnSound.Play();
        Application.LoadLevel("CharacterSelection");
    }

    public void RateUs()
    {
        btnSound.Play();
        Application.OpenURL(GameConstants.rateUsLink);
    }

    public void Marketing()
    {
        btnSound.Play();
        Application.OpenURL(GameConstants.marketingLink);
    }

    public void MoreApps()
    {
        btnSound.Play();
        Application.OpenURL(GameConstants.moreAppsLink);
    }

    public void toggleExitScreen(bool val)
    {
        if (val)
        {
            exitPanel.SetActive(true);
        }
        else
        {
            exitPanel.SetActive(false);
        }
    }

    public void YesExit()
    {
        Application.Quit();
    }

    public void NoResumePlay()
    {
        toggleExitScreen(false);
    }

    /// <summary>
    /// Handles products the same way as LevelSelection.onSuccess, but here purchases are confirmed
    /// with a toast and hide the remove-ads button instead of refreshing locks. Unknown product ids
    /// still grant ad removal.
    /// </summary>
    public void onSuccess(Sdkbox.Product product)
    {
        Debug.Log("onSuccess: " + product.name);
        switch (product.id)
        {
            case "android.test.purchased":
                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.SetInt(GameConstants.unlockedLevels, 60);
                PlayerPrefs.Save();
                TsAdsManager.HideAdmob();
                removeAdsBtn.SetActive(false);
                ToastMessage.showToastOnUiThread("Test Inapp Purchased");
                Analytics.LogEvent("InAppPurchase", "testPurchased", 1f);
                break;
            case "smg.smr.removeads":
                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.Save();
                TsAdsManager.HideAdmob();
                Debug.Log("removeAd Complete: ");
                removeAdsBtn.SetActive(false);
                ToastMessage.showToastOnUiThread("Ads Removed");
                Analytics.LogEvent("InAppPurchase", "removeAds", 1f);
                break;
            case "smg.smr.unlockselection":
                PlayerPrefs.SetInt(GameConstants.mummy1, 1);
                PlayerPrefs.SetInt(GameConstants.mummy2, 1);
                PlayerPrefs.Save();
                Debug.Log("unlock Slection Complete: ");
                Analytics.LogEvent("InAppPurchase", "UnlockSelection", 1f);
                break;
            case "smg.smr.unlocklevels":
                PlayerPrefs.SetInt(GameConstants.unlockedLevels, 60);
                PlayerPrefs.Save();
                Debug.Log("unlock levels Complete: ");
                ToastMessage.showToastOnUiThread("All Levels Unlocked");
                Analytics.LogEvent("InAppPurchase", "unlockLevels", 1f);
                break;
            case "smg.smr.unlockall":
                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.SetInt(GameConstants.mummy1, 1);
                PlayerPrefs.SetInt(GameConstants.mummy2, 1);
                PlayerPrefs.SetInt(GameConstants.unlockedLevels, 60);
                PlayerPrefs.Save();
                TsAdsManager.HideAdmob();
                removeAdsBtn.SetActive(false);
                ToastMessage.showToastOnUiThread("All Levels Unlocked \nAds Removed");
                Analytics.LogEvent("InAppPurchase", "unlockAll", 1f);
                break;
            default:
                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.Save();
                Debug.Log("default removeAds");
                break;
        }
    }
}
