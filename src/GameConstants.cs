/*
 * Holds static game state shared across scenes: the current level, car and character, counters,
 * objective flags and the key strings for PlayerPrefs. Static fields keep their values across
 * scene loads but are not saved between runs.
 */
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public static class GameConstants 
{
    public static int activeLevel = 1; 
    public static int parkingCount = 0;
    public static int carDestructionCount = 0;
    public static int rateUsCount = 0;
    public static int privacyCount = 0;
    public static int activeCar = 1;
    public static int activeCharacter = 1;
    public static int toggleAdCheck = 1;
    /// <summary>
    /// Fifteen entries read by index; both arrays hold the same numbers.
    /// </summary>
    public static int[] riderCount = {1,1,2,1,2,2,3,2,3,2,3,1,4,5,5};
    public static int[] exitterCount ={1,1,2,1,2,2,3,2,3,2,3,1,4,5,5};
    public static string unlockedLevels = "unlockedLevels";
    public static string rateUs = "rateUs";
    /// <summary>
    /// PlayerPrefs key that CharacterSelection sets to 1 to unlock character 2; mummy2 is the key
    /// it checks for character 3.
    /// </summary>
    public static string mummy1 = "mummy1";
    public static string mummy2 = "mummy2";
    public static string privacy = "privacy";
    public static string removeAds = "removeAds";
    public static string packageName = "com.example.mummy.mad.city.fighting.game";
    public static string marketingPackageName = "com.example.mummy.mad.city.fighting.game";
    public static string moreAppsLink = "https://play.google.com/store/apps/developer?id=Example+Developer";
    /// <summary>
    /// Built once when the class initializes, after packageName above, so a later change to
    /// packageName does not update this link.
    /// </summary>
    public static string rateUsLink = "https://play.google.com/store/apps/details?id="+packageName;
    public static string marketingLink = "https://play.google.com/store/apps/details?id="+marketingPackageName;
    public static bool isLevelComplete = false;
    public static bool isLevelFail = false;
    public static int enemyDeadCount = 0;
    public static bool firstObjectiveCleared = false;
    public static bool secondObjectiveCleared = false;
    public static bool policyPanelOn = false;
}
