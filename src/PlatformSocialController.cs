/*
 * Wraps Unity's Social API with Google Play Games as the active platform. Awake activates it, and
 * Start logs in again when an earlier login was saved. A successful login re-sends every locally
 * unlocked achievement at progress 100. Asking to show achievements while logged out starts a
 * login and defers the UI to the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class PlatformSocialController : MonoBehaviour
{
    private void Awake()
    {
        Init();
    }

    private void Start(){
        if(GameData.isLoginedPlatformSocial){
            Login();
        }
    }

    static bool isPendingShowAchievement;

    public static void Init()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();
    }

    public static void Login()
    {
        ILocalUser localUser = Social.localUser;
        localUser.Authenticate(OnAuthenticated);
    }

    public static void LoadAchievement()
    {

        Social.LoadAchievements(OnLoadedAchievement);
    }

    public static void ShowAchievement()
    {

        // The pending flag lets OnAuthenticated reopen the UI after a successful login.
        isPendingShowAchievement = false;
        Debug.Log(Social.localUser.authenticated);
        if (Social.localUser.authenticated == false)
        {
            isPendingShowAchievement = true;
            Login();
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }

    public static void ReportAchievement(string achvID, float progress)
    {
        Debug.Log("ReportAchievement " + achvID);
        GKAchievementReporter.ReportAchievement(achvID, progress, true);
    }

    public static void OnAuthenticated(bool isSuccess)
    {
        if (isSuccess)
        {
            GameData.isLoginedPlatformSocial = true;
            List<AchievementInfo> achievementList = Helper.ReadAchievementData();
            for (int i = 0; i < achievementList.Count; i++)
            {
                if (GameData.IsAchievementUnlocked(achievementList[i].code))
                {
                    // The unlock check uses the local code, while the report uses the Google code
                    // of the same entry.
                    ReportAchievement(achievementList[i].code_google, 100);
                }
            }

            if (isPendingShowAchievement)
            {
                ShowAchievement();
            }
        }
        // Cleared after every callback, so a failed login drops the deferred request instead of
        // opening the UI on a later login.
        isPendingShowAchievement = false;
    }

    public static void OnLoadedAchievement(IAchievement[] achievements)
    {

    }

    public static void OnReportedProgress(bool isSuccess)
    {
        Debug.Log("OnReportedProgress " + isSuccess);
    }

}
