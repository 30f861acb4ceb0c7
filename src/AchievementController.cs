using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlocks the achievements whose conditions GameData meets and reports them to the social
/// platform. Checks run at each GameEnd and when the credits are opened.
/// </summary>
public class AchievementController : Controller
{
    public static AchievementController instance;

    void Awake()
    {
        instance = this;
    }

    protected override void Init()
    {
    }

    protected override void Finished()
    {
    }

    /// <summary>
    /// A win that finishes the current chapter marks it completed before the achievements are
    /// checked.
    /// </summary>
    protected override void OnGameStateChangedBefore(GameState oldState, GameState newState)
    {
        if (newState != GameState.GameEnd)
        {
            return;
        }

        Chapter chapter = LevelController.instance.GetCurrentChapter();
        if (GameData.isLastGameWin && chapter.IsFinished())
        {
            GameData.SetChapterCompleted(chapter.id);
        }

        UpdateAchievementStatus();
    }

    protected override void OnGameStateChangedAfter(GameState oldState, GameState newState)
    {
    }

    /// <summary>
    /// Unlocks every achievement that is still locked and whose condition now holds.
    /// </summary>
    public void UpdateAchievementStatus()
    {
        List<AchievementInfo> achievementList = Helper.ReadAchievementData();

        foreach (AchievementInfo info in achievementList)
        {
            if (!GameData.IsAchievementUnlocked(info.code) && IsConditionMet(info))
            {
                GameData.UnlockAchievement(info.code);
                PlatformSocialController.ReportAchievement(info.code_google, 100);
            }
        }
    }

    private bool IsConditionMet(AchievementInfo info)
    {
        switch (info.type)
        {
            case AchievementType.CompleteChapter:
                return GameData.IsChapterCompleted(info.extraCondition_str);
            case AchievementType.DieCrash:
                return GameData.numDieCrash >= info.extraCondition;
            case AchievementType.DieAlone:
                return GameData.numDieAlone >= info.extraCondition;
            case AchievementType.Footprint:
                return GameData.numFootprint >= info.extraCondition;
            case AchievementType.Credit:
                return GameData.didViewCredit;
            default:
                return false;
        }
    }
}
