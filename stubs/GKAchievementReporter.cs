// Stand-in for the GameKit achievement reporter plug-in: hands achievement progress on to the active social platform.
using UnityEngine;

public static class GKAchievementReporter
{
    /// <summary>
    /// Reports through Social.ReportProgress; without an active platform there is nothing to report
    /// to. The completion banner is not shown (nothing is drawn).
    /// </summary>
    public static void ReportAchievement(string id, float progress, bool showsCompletionBanner)
    {
        if (Social.Active != null)
        {
            Social.ReportProgress(id, progress, null);
        }
    }
}
