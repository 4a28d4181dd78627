// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): prints each event instead of sending it.
namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score) =>
            UnityEngine.Debug.Log($"GameAnalytics: progression {progressionStatus} {progression01} score {score}");
    }
}
