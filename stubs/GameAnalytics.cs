// Stand-in for the GameAnalytics SDK: design events are printed as one line each, as there is no analytics server.
namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventId)
        {
            UnityEngine.Debug.Log("Design event: " + eventId);
        }
    }
}
