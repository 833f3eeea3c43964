/*
 * Runs a single level of play: at scene start it resets the shared GameConstants counters and
 * flags, chooses the player and guide arrow for the selected character, and then polls those
 * counters every frame to decide when the level is won or lost. Other scripts raise
 * enemyDeadCount, carDestructionCount and isLevelFail, and Update turns them into mid-level enemy
 * spawns through LevelManager and, once, into a delayed GameOver or LevelComplete. Those two take
 * turns between two ad services, log analytics and show the result panel, and completion also
 * advances and saves level progress through nextLevel. The remaining public methods are UI
 * handlers for pausing, scene changes, ads and the rate and congrats panels.
 */
using UnityEngine.Advertisements;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayManager : MonoBehaviour {

    public GameObject mummy1;
    public GameObject mummy2;
    public GameObject mummy3;
    public GameObject player;
    public GameObject mainCam;
    public GameObject arrow;
    public GameObject arrow1;
    public GameObject arrow2;
    public GameObject arrow3;
    public GameObject mainCanvas;
    public GameObject nextBtn;
    public GameObject pausePanel;
    public GameObject levelFailPanel;
    public GameObject levelCompletePanel;
    public GameObject confirmPanel;
    public GameObject rateUsPanel;
    public GameObject congratsPanel;

    public LevelManager lm;
    public DialogScript dialogScript;

    public Text rewardText;
    public AudioSource btnSound;

    private bool sirenCheck = false;
    /// <summary>
    /// Set once a win or loss has been scheduled, so Update stops checking and the delayed call is
    /// not queued again on later frames.
    /// </summary>
    private bool oneTimeCheck = false;
    private bool twoTimeCheck = false;

	// Use this for initialization
	void Start () {
        // GameConstants fields are static and outlive scene loads, so they are cleared here;
        // without this a restarted or following level would inherit the previous win, loss and
        // kill counts.
        GameConstants.isLevelComplete = false;
        GameConstants.isLevelFail = false;

        GameConstants.firstObjectiveCleared = false;
        GameConstants.secondObjectiveCleared = false;
        GameConstants.enemyDeadCount = 0;
        GameConstants.carDestructionCount = 0;
        // Unity Ads has to be initialised here for ShowRewardedAd to find a ready video in this
        // scene.
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        if (GameConstants.activeLevel == 8)
        {
            nextBtn.SetActive(false);
        }

        Analytics.LogScreen("GamePlay");
        Analytics.LogLevelStart(GameConstants.activeLevel);

    }

    /// <summary>
    /// Awake runs before any Start in the scene, so LevelManager.Start and LookAtMe.Start read the
    /// player and arrow chosen here; an activeCharacter other than 1, 2 or 3 keeps the ones
    /// assigned in the Inspector.
    /// </summary>
    void Awake()
    {
        switch (GameConstants.activeCharacter)
        {
            case 1:
                player = mummy1;
                arrow = arrow1;
                break;
            case 2:
                player = mummy2;
                arrow = arrow2;
                break;
            case 3:
                player = mummy3;
                arrow = arrow3;
                break;
            default: break;
        }
        Destroy(GameObject.FindGameObjectWithTag("Music"));
    }

    // Update is called once per frame
    void Update () {

        // Failure is tested before any level goal, so a loss seen in the same frame as the winning
        // kill takes precedence; Invoke waits one second of scaled time, so pausing also delays
        // the panel.
        if (GameConstants.isLevelFail && !oneTimeCheck)
        {
            Invoke("GameOver", 1f);
            oneTimeCheck = true;
        }
        // Once a result is scheduled, none of the level checks below run again for the rest of the
        // scene.
        if (oneTimeCheck)
        {
            return;
        }

        //Level 1
        if (GameConstants.activeLevel == 1)
        {
            if (GameConstants.enemyDeadCount == 3 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                oneTimeCheck = true;
            }
        }
        
        //Level 2
        if (GameConstants.activeLevel == 2)
        {
            // Level 2 has two stages: at 3 kills the extra enemy group is switched on (again on
            // every frame while the count stays 3), and because of the else-if, completion can
            // only fire once the count reaches 5.
            if (GameConstants.enemyDeadCount == 3 )
            {
                lm.level2Enemy.SetActive(true);
            }
            else if (GameConstants.enemyDeadCount == 5 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                oneTimeCheck = true;
            }
        }
        
        //Level 3
        if (GameConstants.activeLevel == 3)
        {
                // Same two-stage pattern with thresholds 2 and 4; levels 5, 7, 8 and 9 below
                // repeat it with their own numbers.
                if (GameConstants.enemyDeadCount == 2)
                {
                    lm.level3Enemy.SetActive(true);
                }
                else if (GameConstants.enemyDeadCount == 4 && !oneTimeCheck)
                {
                    Invoke("LevelComplete", 1f);
                    oneTimeCheck = true;
                }
    }

        //Level 4
        if (GameConstants.activeLevel == 4)
        {
            // Level 4 counts destroyed cars rather than kills: the fourth destroyed car completes
            // it.
            if (GameConstants.carDestructionCount == 4 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                oneTimeCheck = true;
            }
        }

        //Level5
        if (GameConstants.activeLevel == 5)
        {
            if (GameConstants.enemyDeadCount == 2)
            {
                lm.level5Enemy.SetActive(true);
            }
            else if (GameConstants.enemyDeadCount == 6 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                oneTimeCheck = true;
            }
        }
        
        if (GameConstants.activeLevel == 6)
        {
            if (GameConstants.enemyDeadCount == 7 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                oneTimeCheck = true;
            }
        }

        //Level7
        if (GameConstants.activeLevel == 7)
        {
            if (GameConstants.enemyDeadCount == 3)
            {
                lm.level7Enemy.SetActive(true);
            }
            else if (GameConstants.enemyDeadCount == 7 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                oneTimeCheck = true;
            }
        }

        //Level 8
        if (GameConstants.activeLevel == 8)
        {
            if (GameConstants.enemyDeadCount == 4)
            {
                lm.level8Enemy.SetActive(true);
            }
            else if (GameConstants.enemyDeadCount == 8 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                oneTimeCheck = true;
            }
        }

        //Level 9
        if (GameConstants.activeLevel == 9)
        {
            if (GameConstants.enemyDeadCount == 2)
            {
                lm.level9Enemy.SetActive(true);
            }
            else if (GameConstants.enemyDeadCount == 4 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                oneTimeCheck = true;
            }
        }

        //Level 10
        if (GameConstants.activeLevel == 10)
        {
            if (GameConstants.enemyDeadCount == 5 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                oneTimeCheck = true;
            }
        }
        
	}

    /// <summary>
    /// The video is only shown when the ad service reports it ready; otherwise the reward label
    /// says nothing is available. The outcome arrives later in HandleShowResult.
    /// </summary>
    public void ShowRewardedAd()
    {
        btnSound.Play();
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            rewardText.text = "No Reward At the Moment";
        }
    }

    /// <summary>
    /// Only a fully watched video pays out: it counts the current level as passed through nextLevel
    /// and returns to level selection. A skip or failure just updates the label and leaves the
    /// player where they are.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                Analytics.LogEvent("GamePlay", "RewardedVideo", GameConstants.activeLevel);
                nextLevel();
                gotoLevelSelection();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                rewardText.text = "No Reward At the Moment Or No Internet!";
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                rewardText.text = "No Reward At the Moment Or No Internet!";
                break;
        }
    }

    /// <summary>
    /// A timeScale of 0 freezes physics, scaled motion and pending Invoke calls until resumeGame
    /// sets it back to 1.
    /// </summary>
    public void pauseGame()
    {
        btnSound.Play();
        Time.timeScale = 0f;
        pausePanel.SetActive(true);
    }

    public void resumeGame()
    {
        btnSound.Play();
        Time.timeScale = 1f;
        pausePanel.SetActive(false);
    }

    /// <summary>
    /// timeScale persists across scene loads, so every scene change here first restores it to 1 in
    /// case the game was paused.
    /// </summary>
    public void toMainMenu()
    {
        btnSound.Play();
        Time.timeScale = 1f;
        Application.LoadLevel("MainMenu");
    }

    public void restartGame()
    {
        btnSound.Play();
        Time.timeScale = 1f;
        Application.LoadLevel("GamePlay");
    }

    /// <summary>
    /// Same as toMainMenu, but it first shows an interstitial and calls InitializeAdmobInterstitial
    /// again.
    /// </summary>
    public void toMainMenuWithAd()
    {
        btnSound.Play();
        TsAdsManager.ShowAdmobInterstitial();
        TsAdsManager.InitializeAdmobInterstitial();
        Time.timeScale = 1f;
        Application.LoadLevel("MainMenu");
    }

    public void restartGameWithAd()
    {
        btnSound.Play();
        Time.timeScale = 1f;
        TsAdsManager.ShowAdmobInterstitial();
        TsAdsManager.InitializeAdmobInterstitial();
        Application.LoadLevel("GamePlay");
    }

    /// <summary>
    /// Advances activeLevel by one and raises the saved unlocked count only when the player is at
    /// or past the furthest level reached. Example: finishing level 3 with 3 saved gives
    /// activeLevel 4 and saves 4; replaying level 3 with 7 saved gives activeLevel 4 and leaves 7.
    /// Finishing level 4 also shows the congrats panel and sets the mummy2 key to 1.
    /// </summary>
    public void nextLevel()
    {
        Time.timeScale = 1f;
        if (GameConstants.activeLevel == 4)
        {
            toggleCongratsPanel(true);
            //Unlock VIP Mummy
            PlayerPrefs.SetInt(GameConstants.mummy2, 1);
            PlayerPrefs.Save();
        }
        // The saved count is read with a default of 0 here, so when the key is missing any level
        // counts as at or past it and progress is saved.
        if (GameConstants.activeLevel >= PlayerPrefs.GetInt(GameConstants.unlockedLevels, 0))
        {

            GameConstants.activeLevel++;
            PlayerPrefs.SetInt(GameConstants.unlockedLevels, GameConstants.activeLevel);
            PlayerPrefs.Save();
        }
        else
        {
            GameConstants.activeLevel++;
        }
    }

    public void gotoLevelSelection()
    {
        btnSound.Play();
        Application.LoadLevel("LevelSelection");
    }

    public void toggleCongratsPanel(bool val)
    {
        btnSound.Play();
        if (val)
        {
            congratsPanel.SetActive(true);
        }
        else
        {
            congratsPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Called with true on each level completion, it counts the calls; only the call that finds the
    /// counter at 3 resets it and shows the rate panel, unless the rateUs key is already 1.
    /// Starting from 0, that is the 4th, 8th and so on. Called with false, it just hides the panel.
    /// </summary>
    public void toggleRatePanel(bool val)
    {
        btnSound.Play();
        if (val)
        {
            if (GameConstants.rateUsCount == 3)
            {
                //RateUs
                if (PlayerPrefs.GetInt(GameConstants.rateUs) != 1) //not value saved
                {
                    rateUsPanel.SetActive(true);
                }
                GameConstants.rateUsCount = 0;
            }
            else
            {
                GameConstants.rateUsCount++;
            }
        }
        else
        {
            rateUsPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Swaps the fail panel for the confirmation panel; closing the confirmation does not bring the
    /// fail panel back.
    /// </summary>
    public void toggleConfirmPanel(bool val)
    {
        btnSound.Play();
        if (val)
        {
            levelFailPanel.SetActive(false);
            confirmPanel.SetActive(true);
        }
        else
        {
            confirmPanel.SetActive(false);
        }
    }

    public void GameOver()
    {
        // toggleAdCheck alternates the service: 1 shows Chartboost and stores 2, and any other
        // value shows the Unity ad and stores 1, so successive fails and completions take turns.
        if (GameConstants.toggleAdCheck == 1)
        {
            TsAdsManager.ShowChartboost();
            GameConstants.toggleAdCheck = 2;
        }
        else
        {
            TsAdsManager.ShowUnityAd();
            GameConstants.toggleAdCheck = 1;
        }
        Analytics.LogLevelFail(GameConstants.activeLevel);
        levelFailPanel.SetActive(true);
        Debug.Log("Game Over");
    }

    public void LevelComplete()
    {
        // Same alternation as GameOver, using the same shared toggleAdCheck value.
        if (GameConstants.toggleAdCheck == 1)
        {
            TsAdsManager.ShowChartboost();
            GameConstants.toggleAdCheck = 2;
        }
        else
        {
            TsAdsManager.ShowUnityAd();
            GameConstants.toggleAdCheck = 1;
        }
        Analytics.LogLevelComplete(GameConstants.activeLevel);
        levelCompletePanel.SetActive(true);
        // activeLevel is advanced while the complete panel is up, so a button on that panel that
        // reloads GamePlay starts the following level.
        nextLevel();
        toggleRatePanel(true);
        Debug.Log("Level Complete");
    }

    /// <summary>
    /// Storing rateUs as 1 keeps toggleRatePanel from showing the prompt again.
    /// </summary>
    public void RateUs()
    {
        btnSound.Play();
        Application.OpenURL(GameConstants.rateUsLink);
        PlayerPrefs.SetInt(GameConstants.rateUs, 1);
        PlayerPrefs.Save();
        toggleRatePanel(false);
    }

}
