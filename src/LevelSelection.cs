/*
 * Drives the level-select screen. On start it hides the lock overlay of every level below the
 * saved unlocked count. Level buttons go through selectLevel, which accepts a choice only when it
 * is within that count and stores it in GameConstants.activeLevel for toGamePlay to carry into the
 * gameplay scene. onSuccess applies store purchases to PlayerPrefs and refreshes the locks when
 * levels are unlocked.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour {

    public AudioSource btnSound;
    public GameObject loading;
    public GameObject[] locks;
    public GameObject levelLockedPanel;
    public GameObject storePanel;
    public GameObject selectBtn;

    // Use this for initialization
    void Start () {
        checkLevelsAreLocked();
        // Restores normal time in case this screen is reached while timeScale is still 0.
        Time.timeScale = 1f;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Analytics.LogScreen("LevelSelection");
    }

    /// <summary>
    /// Lock i belongs to level i + 1 and is hidden when i is below the saved count, which defaults
    /// to 1. Example: a count of 3 hides locks 0–2, leaving levels 1–3 open. It only ever hides
    /// locks, so it can be rerun after a purchase raises the count.
    /// </summary>
    public void checkLevelsAreLocked()
    {
        for(int i=0; i<locks.Length; i++)
        {
            Debug.Log("i: "+i);
            if (i < PlayerPrefs.GetInt(GameConstants.unlockedLevels, 1))
            {
                locks[i].SetActive(false);
            }
            else
            {
            }
        }
    }

	
	// Update is called once per frame
	void Update () {
		
	}

    public void toggleLockPanel(bool val)
    {
        if (val)
        {
            levelLockedPanel.SetActive(true);
        }
        else
        {
            levelLockedPanel.SetActive(false);
        }
    }

    public void toggleStorePanel(bool val)
    {
        if (val)
        {
            storePanel.SetActive(true);
        }
        else
        {
            storePanel.SetActive(false);
        }
    }

    /// <summary>
    /// The loading overlay goes up before the GamePlay scene loads with the activeLevel chosen in
    /// selectLevel.
    /// </summary>
    public void toGamePlay()
    {
        btnSound.Play();
        loading.SetActive(true);
        Application.LoadLevel("GamePlay");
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

    public void toMainMenu()
    {
        btnSound.Play();
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Returns true when the level may be played, that is when leveltoCheck is at most the saved
    /// count. Otherwise it opens the locked panel, hides the select button and returns false.
    /// Example: with 3 saved, 3 passes and 4 is refused.
    /// </summary>
    public bool checkIfLocked(int leveltoCheck)
    {
        if(leveltoCheck > PlayerPrefs.GetInt(GameConstants.unlockedLevels, 1))
        {
            toggleLockPanel(true);
            selectBtn.SetActive(false);
            return false;
        }
        selectBtn.SetActive(true);
        return true;
    }

    public void selectLevel(int num)
    {
        btnSound.Play();
        // If the level is refused, activeLevel keeps its previous value.
        bool unlocked = checkIfLocked(num);
        if (unlocked)
        {
            GameConstants.activeLevel = num;
        }
    }

    /// <summary>
    /// Purchase callback: each product id writes its unlock keys to PlayerPrefs and saves them,
    /// then closes the store and lock panels. Unlocking levels stores 60, which covers every lock,
    /// and rechecks the locks so this screen updates at once. Any unrecognised product id is
    /// treated as ad removal.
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
                checkLevelsAreLocked();
                toggleStorePanel(false);
                toggleLockPanel(false);
                TsAdsManager.HideAdmob();
                Analytics.LogEvent("InAppPurchase", "testPurchased", 1f);
                break;
            case "smg.smr.removeads":
                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.Save();
                TsAdsManager.HideAdmob();
                toggleStorePanel(false);
                toggleLockPanel(false);
                Analytics.LogEvent("InAppPurchase", "removeAds", 1f);
                break;
            case "smg.smr.unlockselection":
                PlayerPrefs.SetInt(GameConstants.mummy1, 1);
                PlayerPrefs.SetInt(GameConstants.mummy2, 1);
                PlayerPrefs.Save();
                toggleStorePanel(false);
                toggleLockPanel(false);
                Analytics.LogEvent("InAppPurchase", "UnlockSelection", 1f);
                break;
            case "smg.smr.unlocklevels":
                PlayerPrefs.SetInt(GameConstants.unlockedLevels, 60);
                PlayerPrefs.Save();
                checkLevelsAreLocked();
                toggleStorePanel(false);
                toggleLockPanel(false);
                Analytics.LogEvent("InAppPurchase", "unlockLevels", 1f);
                break;
            case "smg.smr.unlockall":
                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.SetInt(GameConstants.mummy1, 1);
                PlayerPrefs.SetInt(GameConstants.mummy2, 1);
                PlayerPrefs.SetInt(GameConstants.unlockedLevels, 60);
                PlayerPrefs.Save();
                TsAdsManager.HideAdmob();
                checkLevelsAreLocked();
                toggleStorePanel(false);
                toggleLockPanel(false);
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
