/*
 * Plays chapter 1 end to end through a PlayerSession: a win with both sticks, failures that reset
 * the level, pausing, and an uneven win with its end screen. Stick holds a stick at an offset
 * until it is released. Do runs commands and returns the output. The helpers read positions from
 * the screen dump and PlayerPrefs from the JSON the session returns. AtStart, Moving and Frozen
 * state what the screen must show at a level's start, while play runs, and while paused.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

public class PlayTests
{
    // A save past the first play: no tutorial hint on the sticks.
    const string SteadySticks = "{\"DidFirstPlay\": \"True\"}";
    /// <summary>
    /// The prefix of the in-game obstacles; Position reads the first one.
    /// </summary>
    const string Obstacle = "Environment Environments/Environment(Clone)";

    [Fact]
    public void BothSticksBringTheCharactersTogether_TheResultIsShownStoredAndKeptAfterARestart()
    {
        // A fresh save: the first play shows the tutorial hint, whose slide a press must stop.
        using (PlayerSession game = new PlayerSession())
        {
            game.PlayLevel(1);
            // After the presses stop the hint's slide, AtStart checks that the characters are
            // still at their start.
            game.Do("wait 1", "press left 500 500", "press right 1400 500", "wait 1");
            AtStart(game.Screen());
            game.Stick("left", 100, 0);
            game.Stick("right", -100, 0);
            game.Do("wait 0.5");
            // Sideways sticks keep the left character at y 0.
            Assert.Equal(0f, PlayerSession.Position(game.Screen(), "Character CharacterLeft").y, 0.01f);
            game.Do("wait 2.5");
            Assert.Contains("State: InGame", game.Screen());
            Assert.True(int.Parse(Pref(game, "NumFootprint")) >= 30);
            // At least 30 footprints are counted, but the achievement is only written when the
            // level ends.
            Assert.Null(Pref(game, "Achievement_achv.footprint_30"));

            string end = game.Do("wait 8", "screen");
            Assert.Contains("State: GameEnd", end);
            Assert.Contains("ReportAchievement ACHIEVEMENT_ID_WALK_WALK_WALK", end);
            Assert.Equal("True", Pref(game, "Achievement_achv.footprint_30"));

            Result result = Result.Parse(new JSONObject(File.ReadAllText(Path.Combine(game.Save, "Result", "Result_1_0.txt"))));
            Assert.Equal(("1", 0), (result.chapterID, result.levelIndex));
            int left = result.footprintList.Count(f => f.side == Side.Left);
            int right = result.footprintList.Count(f => f.side == Side.Right);
            // Integer division truncates, so 17 left of 35 footprints gives 48. The stored and
            // shown result is that share, and the right side shows 100 − share.
            int share = left * 100 / (left + right);
            Assert.Equal(share.ToString(), Pref(game, "GameResult_1_0"));
            Assert.Contains("GameEndMenu/text_resultLeft: " + share + "%", end);
            Assert.Contains("GameEndMenu/text_resultRight: " + (100 - share) + "%", end);
            // The footprint counter equals the number of footprints in the result file.
            Assert.Equal(Pref(game, "NumFootprint"), (left + right).ToString());
            Assert.Equal(PlayerSession.Position(end, "Character CharacterLeft").x, result.characterPos_left.x, 0.01f);
            Assert.Equal(PlayerSession.Position(end, "Character CharacterRight").x, result.characterPos_right.x, 0.01f);

            string menu = game.Do("click Retry", "wait 1", "screen");
            Assert.Contains("State: LevelMenu", menu);
            // The level menu fill is share/100 with two decimals, so 48 shows 0.48.
            Assert.Contains(string.Format("Level1/image_resultLeft: fill {0:F2}", share / 100f), menu);

            // A new session on the same root still shows the result and level 2 as open, so both
            // were saved.
            using (PlayerSession again = new PlayerSession("Game", game.Root))
            {
                again.ToChapterMenu();
                string levels = again.Do("click Chapter1", "wait 0.5", "click Level2", "screen");
                Assert.Contains(string.Format("Level1/image_resultLeft: fill {0:F2}", share / 100f), levels);
                Assert.Contains("LevelPreviewEnvironments/Environment(Clone) (0.00, 300.00)", levels);
            }
        }
    }

    [Fact]
    public void ACrashOrAStickHeldAloneResetsTheLevelInPlaceWithADeadMark_AndPlayGoesOn()
    {
        using (PlayerSession game = PlayerSession.WithPlayerPrefs(SteadySticks))
        {
            game.PlayLevel(1);
            // Up into the kill wall, whose lower edge is at y = 250.
            game.Stick("left", 0, 100);
            game.Do("wait 2");
            string screen = game.Screen();
            AtStart(screen);
            dynamic marks = game.Get("UnityEngine.Transform", "DeadMarks");
            // One dead mark is placed where the crash happened, and the crash counter is 1.
            Assert.Equal(1, (int)marks.childCount);
            Assert.Equal(-800f, (float)marks.GetChild(0).localPosition.x, 0.01f);
            Assert.InRange((float)marks.GetChild(0).localPosition.y, 250f, 256f);
            Assert.Equal("1", Pref(game, "NumDieCrash"));

            game.Stick("left", 100, 0);
            game.Stick("right", -100, 0);
            game.Do("wait 0.3", "release left", "release right", "wait 2");
            screen = game.Screen();
            float left = PlayerSession.Position(screen, "Character CharacterLeft").x;
            // 0.3 s at full speed and the coast after the release
            Assert.InRange(left, -700f, -500f);
            // Both sticks were held for the same time, so the characters stand mirrored around x
            // 0.
            Assert.Equal(-left, PlayerSession.Position(screen, "Character CharacterRight").x, 0.01f);

            // The right stick alone: the left character is the one that fails.
            game.Stick("right", -30, 0);
            game.Do("wait 1.9");
            // Holding one stick alone fails the other character between 1.9 s and 2.2 s.
            Assert.NotEqual("1", Pref(game, "NumDieAlone"));
            game.Do("wait 0.3");
            Assert.Equal("1", Pref(game, "NumDieAlone"));
            (float x, float y) diedAt = PlayerSession.Position(game.Screen(), "Character CharacterLeft");
            game.Do("wait 1");
            AtStart(game.Screen());
            Assert.Equal(2, (int)marks.childCount);
            Assert.Equal(diedAt.x, (float)marks.GetChild(1).localPosition.x, 0.01f);
            Assert.Equal(diedAt.y, (float)marks.GetChild(1).localPosition.y, 0.01f);
        }
    }

    [Fact]
    public void PauseButtonEscapeAndLostFocusPause_ResumeGoesOn_RestartResetsTheLevel_LevelQuits()
    {
        // Level 2 opens once level 1 is won; its Dynamic obstacle starts at the first stick input.
        using (PlayerSession game = PlayerSession.WithPlayerPrefs("{\"DidFirstPlay\": \"True\", \"GameResult_1_0\": 50}"))
        {
            game.PlayLevel(2);
            game.Stick("right", -100, 0);
            Moving(game);
            game.Do("click Pause", "wait 0.1");
            Frozen(game);
            game.Do("click Resume");
            Moving(game);
            game.Do("key Escape", "wait 0.1");
            Frozen(game);
            game.Do("key Escape");
            Moving(game);

            // Releasing first keeps the stick from moving anything after the restart. The obstacle
            // is then back at (0, 300).
            game.Do("release right", "click Pause", "click Restart", "wait 2");
            string screen = game.Screen();
            AtStart(screen);
            Assert.Equal((0f, 300f), PlayerSession.Position(screen, Obstacle));

            Assert.Contains("State: LevelMenu", game.Do("click Pause", "click Level", "wait 1.5", "screen"));

            game.Do("click Play", "wait 1");
            game.Stick("right", -100, 0);
            Moving(game);
            // Losing focus pauses as the pause button and Escape did.
            game.Do("focus off", "wait 0.1");
            Frozen(game);
        }
    }

    [Fact]
    public void UnevenWin_EndCharactersWalkToTheResult_ScreenshotIsWrittenAndShown()
    {
        using (PlayerSession game = PlayerSession.WithPlayerPrefs(SteadySticks))
        {
            game.PlayLevel(1);
            // An even win, then Retry a second after the end menu shows: it must not come back.
            game.Stick("left", 100, 0);
            game.Stick("right", -100, 0);
            // Waits in steps of 0.1 s until the dump shows the InGame to GameEnd change.
            while (!game.Do("wait 0.1").Contains("InGame GameEnd")) { }
            // Retry is clicked a second after the end; six seconds later the end menu must still
            // be gone.
            game.Do("wait 1", "click Retry", "release left", "release right", "wait 6");
            Assert.DoesNotContain("GameEndMenu/", game.Screen());

            game.Do("click Level1", "click Play", "wait 1");
            game.Stick("left", 100, 0);
            // A tiny drag: the right character barely moves.
            game.Stick("right", -5, 0);
            game.Do("wait 5");
            Assert.DoesNotContain("GameEndMenu/", game.Screen());
            game.Do("wait 10");

            string screen = game.Screen();
            int result = int.Parse(Pref(game, "GameResult_1_0"));
            Assert.InRange(result, 90, 99);
            Assert.Contains("GameEndMenu/text_resultLeft: " + result + "%", screen);
            // The end characters stand 85 either side of x = 1580·result/100 − 790; a result of 95
            // gives 711, so they stand at 626 and 796.
            float x = 1580f * result / 100 - 790;
            Assert.Equal(x - 85, PlayerSession.Position(screen, "Character EndCharacterLeft").x, 0.01f);
            Assert.Equal(x + 85, PlayerSession.Position(screen, "Character EndCharacterRight").x, 0.01f);
            Assert.True(File.Exists(Path.Combine(game.Root, "Screenshot", "5.png")));
            Assert.Contains("GameEndMenu/image_screenshot: picture 1920x1080", screen);
        }
    }

    /// <summary>The right character's x and the obstacle's y.</summary>
    static (float x, float y) Field(PlayerSession game)
    {
        string screen = game.Screen();
        return (PlayerSession.Position(screen, "Character CharacterRight").x, PlayerSession.Position(screen, Obstacle).y);
    }

    /// <summary>The held right stick moves its character left and the obstacle moves down.</summary>
    static void Moving(PlayerSession game)
    {
        var before = Field(game);
        game.Do("wait 0.2");
        var after = Field(game);
        // Both must move by more than 20 within 0.2 s.
        Assert.True(after.x < before.x - 20 && after.y < before.y - 20, before + " -> " + after);
    }

    /// <summary>Neither the character nor the obstacle moves.</summary>
    static void Frozen(PlayerSession game)
    {
        var before = Field(game);
        game.Do("wait 0.5");
        // The tuples must match exactly after half a second.
        Assert.Equal(before, Field(game));
    }

    static void AtStart(string screen)
    {
        Assert.Contains("State: InGame", screen);
        Assert.Equal((-800f, 0f), PlayerSession.Position(screen, "Character CharacterLeft"));
        Assert.Equal((800f, 0f), PlayerSession.Position(screen, "Character CharacterRight"));
    }

    /// <summary>A stored PlayerPrefs value as text ("True", "50"), or null when the game has not written it.</summary>
    static string Pref(PlayerSession game, string key)
    {
        JsonElement value;
        // A string value gives its text and a number gives its digits; a missing key gives null.
        return JsonDocument.Parse(game.PlayerPrefs()).RootElement.TryGetProperty(key, out value) ? value.ToString() : null;
    }
}
