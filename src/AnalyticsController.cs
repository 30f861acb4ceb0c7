using System.Collections.Generic;

/// <summary>
/// Sends game events to GameAnalytics as design events.
/// </summary>
public static class AnalyticsController
{
    /// <summary>
    /// The parts that are not empty, joined with ':', form the event id; for example ("Game",
    /// "Pause", "", "") gives "Game:Pause".
    /// </summary>
    public static void ReportEvent(string category, string action = "", string label = "", string value = "")
    {
        List<string> parts = new List<string>();

        foreach (string part in new string[] { category, action, label, value })
        {
            if (!string.IsNullOrEmpty(part))
            {
                parts.Add(part);
            }
        }

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Join(":", parts));
    }
}
