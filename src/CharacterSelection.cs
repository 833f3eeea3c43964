/*
 * Runs a character picker that cycles through three characters. The second and third show as
 * locked until their PlayerPrefs flag is 1. Start restores the index from
 * GameConstants.activeCharacter, shows an interstitial and loads an AdMob rewarded video. An
 * unlock tries that video first and falls back to a Unity Ads video. Both ad paths end in the same
 * steps: set the mummy1 flag, save it, and swap the lock image and unlock button for the select
 * button. Choosing a character writes currentCharacter back to GameConstants before the level
 * selection scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class CharacterSelection : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start; OnDestroy and showAdmobRewardedVideo dereference it, so both rely on
    /// Start having run first.
    /// </summary>
    private RewardBasedVideoAd rewardBasedVideoAd;
    public AudioSource btnSound;
    public GameObject loading;
    /// <summary>
    /// Characters 1 to 3 map to indices 0 to 2; nextCar and prevCar touch all three indices, so the
    /// array needs at least three entries.
    /// </summary>
    public GameObject[] characters;
    public GameObject lockImg;
    public Text dialogTxt;
    public GameObject selectBtn;
    public GameObject unlockBtn;
    public GameObject confirmationPanel;
    public GameObject completionPanel;
    /// <summary>
    /// One-based index of the shown character, wrapped into 1..3 by nextCar and prevCar.
    /// </summary>
    public int currentCharacter;
    // Start is called before the first frame update
        void Start()
    {
        Debug.Log("activeChar: "+GameConstants.activeCharacter);
        // Only the index is restored here; the character objects and buttons keep their scene
        // state until nextCar or prevCar redraws them.
        currentCharacter = GameConstants.activeCharacter;
    	TsAdsManager.ShowAdmobInterstitial();
    	TsAdsManager.InitializeAdmobInterstitial();
        rewardBasedVideoAd = RewardBasedVideoAd.Instance;
        RequestRewardBasedVideo();
        // Both handlers are attached to the shared RewardBasedVideoAd.Instance, so every reward
        // from it runs HandleRewardBasedVideoRewarded until OnDestroy takes them off.
        rewardBasedVideoAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideoAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
    }

    void OnDestroy()
    {
        // The instance is a shared singleton that outlives this scene, so removing the handlers
        // stops later events from reaching this destroyed component's UI references.
        rewardBasedVideoAd.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideoAd.OnAdRewarded -= HandleRewardBasedVideoRewarded;
    }

    private void RequestRewardBasedVideo()
    {
        string ad_admob_rewardedvideo_unitId = "YOUR_ADMOB_REWARDED_VIDEO_UNIT_ID";
        AdRequest request = new AdRequest.Builder().Build();
        // IsLoaded in showAdmobRewardedVideo turns true only once this load completes.
        this.rewardBasedVideoAd.LoadAd(request, ad_admob_rewardedvideo_unitId);
    }

    /// <summary>
    /// Plays the AdMob video when one is ready, otherwise hands off to ShowRewardedAd; the button
    /// sound plays only on that fallback path.
    /// </summary>
    public void showAdmobRewardedVideo()
    {
        if (rewardBasedVideoAd.IsLoaded())
        {
            rewardBasedVideoAd.Show();
        }
        else
        {
            ShowRewardedAd();
        }
    }

    /// <summary>
    /// Runs the same unlock steps as the Finished case of HandleShowResult. It sets the mummy1 flag
    /// whichever character is on screen.
    /// </summary>
    public   void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
		Analytics.LogEvent ("RewardedVideo","UnlockVehicle",GameConstants.activeLevel);
        PlayerPrefs.SetInt(GameConstants.mummy1, 1);
        // Saving at once keeps the unlock even if the app closes before PlayerPrefs writes on its
        // own.
        PlayerPrefs.Save();
        // Leaves the UI as nextCar draws an unlocked character: no lock or unlock button, select
        // visible.
        lockImg.SetActive(false);
        confirmationPanel.SetActive(false);
        unlockBtn.SetActive(false);
        selectBtn.SetActive(true);
        print("User rewarded with: Mummy 2");
    }

    public   void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Admob RewardedVideo FailedToLoad");
    }

    public void ShowRewardedAd()
    {
        btnSound.Play();
        // When the rewardedVideo placement is not ready, the player only gets the message in
        // dialogTxt and nothing is unlocked.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // HandleShowResult receives the outcome once the video closes.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else {
        	dialogTxt.text = "No Reward At the Moment Or No Internet Available!";
        }
    }

    public void test()
    {
        PlayerPrefs.SetInt(GameConstants.mummy1, 1);
        PlayerPrefs.Save();
        lockImg.SetActive(false);
        confirmationPanel.SetActive(false);
        unlockBtn.SetActive(false);
        selectBtn.SetActive(true);
    }
    /// <summary>
    /// Only Finished grants the unlock; Skipped and Failed show the same message as the not-ready
    /// case, so a partly watched video never sets the flag.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
			Analytics.LogEvent ("RewardedVideo","UnlockVehicle",GameConstants.activeLevel);
                PlayerPrefs.SetInt(GameConstants.mummy1, 1);
                PlayerPrefs.Save();
                lockImg.SetActive(false);
                confirmationPanel.SetActive(false);
                unlockBtn.SetActive(false);
                selectBtn.SetActive(true);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
        		dialogTxt.text = "No Reward At the Moment Or No Internet Available!";
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
        		dialogTxt.text = "No Reward At the Moment Or No Internet Available!";
                break;
        }
    }

    /// <summary>
    /// Character 2 opens the confirmation panel, character 3 opens the completion panel, and
    /// character 1 matches no case, so nothing happens.
    /// </summary>
    public void unlockCharacter()
    {
        switch (currentCharacter)
        {
            case 2:
                toggleConfirmationPanel(true);
                break;
            case 3:
                toggleCompletionPanel(true);
                break;
        }
    }

    /// <summary>
    /// The lock image is always set opposite to the panel, so closing with false puts the lock
    /// back.
    /// </summary>
    public void toggleConfirmationPanel(bool val)
    {
        if (val) {
            lockImg.SetActive(false);
            confirmationPanel.SetActive(true);   
        }
        else {
            lockImg.SetActive(true);
            confirmationPanel.SetActive(false);   
        }
    }

    /// <summary>
    /// Same pairing as toggleConfirmationPanel, applied to the completion panel.
    /// </summary>
    public void toggleCompletionPanel(bool val)
    {
        if (val) {
            lockImg.SetActive(false);
            completionPanel.SetActive(true);   
        }
        else {
            lockImg.SetActive(true);
            completionPanel.SetActive(false);   
        }
    }

    public void toLevelSelection()
    {
        // Written before the load because static GameConstants values survive the scene change,
        // while this component does not.
        GameConstants.activeCharacter = currentCharacter;
        btnSound.Play();
        Application.LoadLevel("LevelSelection");
    }
    public void toMainMenu()
    {
        btnSound.Play();
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Advances 1 to 2 to 3 and wraps, e.g. from 3 the increment gives 4, which resets to 1.
    /// Character 1 is always open; 2 checks mummy1 and 3 checks mummy2, and a missing key reads 0,
    /// so it shows as locked.
    /// </summary>
    public void nextCar() {
        btnSound.Play();
        currentCharacter++;
        if (currentCharacter > 3) {
            currentCharacter = 1;
        }
        switch (currentCharacter)
        {
            case 1:
                Debug.Log("next 1");
                characters[0].SetActive(true);
                characters[1].SetActive(false);
                characters[2].SetActive(false);
                lockImg.SetActive(false);
                selectBtn.SetActive(true);
                unlockBtn.SetActive(false);

                break;
            case 2:
                Debug.Log("next 2");
                characters[0].SetActive(false);
                characters[1].SetActive(true);
                characters[2].SetActive(false);

                if (PlayerPrefs.GetInt(GameConstants.mummy1) == 1)
                {
                    lockImg.SetActive(false);
                    selectBtn.SetActive(true);
                    unlockBtn.SetActive(false);
                }
                else
                {
                    lockImg.SetActive(true);
                    selectBtn.SetActive(false);
                    unlockBtn.SetActive(true);
                }

                break;
            case 3:
                Debug.Log("next 3");
                characters[0].SetActive(false);
                characters[1].SetActive(false);
                characters[2].SetActive(true);

                if (PlayerPrefs.GetInt(GameConstants.mummy2) == 1)
                {
                    lockImg.SetActive(false);
                    selectBtn.SetActive(true);
                    unlockBtn.SetActive(false);
                }
                else
                {
                    lockImg.SetActive(true);
                    selectBtn.SetActive(false);
                    unlockBtn.SetActive(true);
                }

                break;
            // Reached only if currentCharacter was negative before the increment; e.g. -1 becomes
            // 0, which is drawn as character 1 while the index stays 0.
            default:
                Debug.Log("next def");
                characters[0].SetActive(true);
                characters[1].SetActive(false);
                characters[2].SetActive(false);
                lockImg.SetActive(false);
                selectBtn.SetActive(true);
                unlockBtn.SetActive(false);
                break;

        }
    }

    /// <summary>
    /// Mirror of nextCar: from 1 the decrement gives 0, which resets to 3. Only 0 is caught, so a
    /// start value of 5 becomes 4 and falls to the default case, as do negatives.
    /// </summary>
    public void prevCar()
    {

        btnSound.Play();
        currentCharacter--;
        if (currentCharacter == 0)
        {
            currentCharacter = 3;
        }
        switch (currentCharacter)
        {
            case 1:
                Debug.Log("prev 1");
                characters[0].SetActive(true);
                characters[1].SetActive(false);
                characters[2].SetActive(false);
                lockImg.SetActive(false);
                selectBtn.SetActive(true);
                unlockBtn.SetActive(false);

                break;
            case 2:
                Debug.Log("prev 2");
                characters[0].SetActive(false);
                characters[1].SetActive(true);
                characters[2].SetActive(false);
                if (PlayerPrefs.GetInt(GameConstants.mummy1) == 1)
                {
                    lockImg.SetActive(false);
                    selectBtn.SetActive(true);
                    unlockBtn.SetActive(false);
                }
                else
                {
                    lockImg.SetActive(true);
                    selectBtn.SetActive(false);
                    unlockBtn.SetActive(true);
                }

                break;
            case 3:
                Debug.Log("prev 3");
                characters[0].SetActive(false);
                characters[1].SetActive(false);
                characters[2].SetActive(true);

                if (PlayerPrefs.GetInt(GameConstants.mummy2) == 1)
                {
                    lockImg.SetActive(false);
                    selectBtn.SetActive(true);
                    unlockBtn.SetActive(false);
                }
                else
                {
                    lockImg.SetActive(true);
                    selectBtn.SetActive(false);
                    unlockBtn.SetActive(true);
                }
                break;
            default:
                Debug.Log("prev def");
                characters[0].SetActive(true);
                characters[1].SetActive(false);
                characters[2].SetActive(false);
                lockImg.SetActive(false);
                selectBtn.SetActive(true);
                unlockBtn.SetActive(false);
                break;

        }

    }
}
