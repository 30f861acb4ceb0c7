/*
 * Drives AchievementController one condition at a time and checks which achievement ids it prints
 * as reported and which codes GameData marks unlocked. xUnit builds a new instance for each test,
 * so every test gets its own EngineScope, which Dispose ends.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Each achievement's condition against the thresholds in AchievementData.</summary>
public class AchievementTests : IDisposable
{
    readonly EngineScope scope = new EngineScope();

    public void Dispose()
    {
        scope.Dispose();
    }

    /// <summary>Checks the achievements and gives the Play Games ids it reported.</summary>
    static string[] Check(AchievementController achievements)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // The console is swapped only around this call, and the finally restores it even when
        // UpdateAchievementStatus throws, so later output still reaches the real console.
        Console.SetOut(output);
        try
        {
            achievements.UpdateAchievementStatus();
        }
        finally
        {
            Console.SetOut(console);
        }
        // Keeps lines that start with "ReportAchievement " and drops those 18 characters:
        // "ReportAchievement ACHIEVEMENT_ID_OUR_NAME" yields ACHIEVEMENT_ID_OUR_NAME. Trim also
        // strips a trailing carriage return.
        return output.ToString().Split('\n').Where(l => l.StartsWith("ReportAchievement ")).Select(l => l.Substring(18).Trim()).ToArray();
    }

    [Fact]
    public void EachConditionUnlocksAndReportsItsAchievementOnceAtItsThreshold()
    {
        AchievementController achievements = scope.Add<AchievementController>();
        // 29 is one short of the footprint step's 30, so this first check must report nothing.
        GameData.numFootprint = 29;
        Assert.Empty(Check(achievements));

        (Action raise, string code, string google)[] steps =
        {
            (() => GameData.numDieCrash = 1, "achv.die_crash_1", "ACHIEVEMENT_ID_CARELESS"),
            (() => GameData.numDieCrash = 9, null, null),
            (() => GameData.numDieCrash = 10, "achv.die_crash_10", "ACHIEVEMENT_ID_DANGEROUS"),
            (() => GameData.numDieAlone = 1, "achv.die_alone_1", "ACHIEVEMENT_ID_DONT_GO_ALONE"),
            (() => GameData.numFootprint = 30, "achv.footprint_30", "ACHIEVEMENT_ID_WALK_WALK_WALK"),
            (() => GameData.didViewCredit = true, "achv.view_credit", "ACHIEVEMENT_ID_OUR_NAME"),
            (() => GameData.SetChapterCompleted("1"), "achv.complete_chapter_1", "ACHIEVEMENT_ID_MEET"),
            (() => GameData.SetChapterCompleted("2"), "achv.complete_chapter_2", "ACHIEVEMENT_ID_KEEP_ON_GOING"),
        };
        foreach ((Action raise, string code, string google) in steps)
        {
            raise();
            // All steps share one controller and run in order. An exact match therefore proves
            // that an earlier achievement is not reported again, and that numDieCrash 9 reports
            // nothing between the thresholds 1 and 10.
            Assert.Equal(google == null ? new string[0] : new[] { google }, Check(achievements));
            if (code != null)
                Assert.True(GameData.IsAchievementUnlocked(code), code);
        }
    }
}
