/// <summary>
/// Turns game events into GameAnalytics calls: screen views and named values become colon-joined
/// design event strings, while level start, completion and failure become progression events under
/// "GamePlay" and "Level" with the level number attached.
/// </summary>
public static class Analytics 
{
    public static void LogScreen(string screenName)
    {
        // Screen "Menu" sends "screenName:Menu:1"; the 1 is part of the event string.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("screenName" + ":" + screenName + ":" + 1);
    }

    public static void LogEvent(string eventCategory, string eventName, float value)
    {
        // The value is appended as text, so ("Shop", "Buy", 2.5f) sends "Shop:Buy:2.5".
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventCategory + ":" + eventName + ":" + value);
    }

    public static void LogLevelStart(int levelNo)
    {
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "GamePlay", "Level", levelNo);
    }

    public static void LogLevelComplete(int levelNo)
    {
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "GamePlay", "Level", levelNo);
    }

    public static void LogLevelFail(int levelNo)
    {
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, "GamePlay", "Level", levelNo);
    }
}
