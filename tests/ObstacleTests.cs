using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Each obstacle type of chapter 1 in play (levels 2 to 6 hold one type each). The left character
/// starts at (-800, 0) and walks at about 350 units a second at full stick.
/// </summary>
public class ObstacleTests : IDisposable
{
    // Chapter 1 won, so its levels and chapter 2 are open; no first-play tutorial.
    const string Progress = "{\"GameResult_1_0\": 50, \"GameResult_1_1\": 50, \"GameResult_1_2\": 50, "
        + "\"GameResult_1_3\": 50, \"GameResult_1_4\": 50, \"GameResult_1_5\": 50, \"DidFirstPlay\": \"True\"}";
    const string Left = "Character CharacterLeft";
    const string Right = "Character CharacterRight";

    readonly string root = PlayerSession.NewRoot(Progress);

    [Fact]
    public void DynamicObstacleFollowsItsWaypointsOnceAStickMoves()
    {
        using (PlayerSession game = Level(2))
        {
            game.Do("wait 1");
            AssertNear(0f, 300f, Obstacles(game.Screen())[0], 0f);

            // A short nudge of one stick starts the obstacles; it then goes down in 2 s and back up
            // (10 units is one frame at its 300 units a second).
            game.Stick("left", 10, 0);
            game.Do("wait 0.1", "release left", "wait 0.9");
            AssertNear(0f, 0f, Obstacles(game.Screen())[0], 10f);
            game.Do("wait 1");
            AssertNear(0f, -300f, Obstacles(game.Screen())[0], 10f);
            game.Do("wait 1");
            AssertNear(0f, 0f, Obstacles(game.Screen())[0], 10f);
        }
    }

    [Fact]
    public void AutoWalkZonePushesACharacterThatWalksIntoItUpward()
    {
        using (PlayerSession game = Level(3))
        {
            // The zone spans x -400..-200 and y -200..200 and pushes (0, 300).
            game.Stick("left", 100, 0);
            game.Do("wait 1.2");
            (float x, float y) inside = PlayerSession.Position(game.Screen(), Left);
            game.Do("wait 0.3");
            (float x, float y) later = PlayerSession.Position(game.Screen(), Left);
            Assert.True(inside.y > 0f, "not pushed up in the zone: " + inside);
            Assert.Equal(90f, later.y - inside.y, 0.5f);

            // The push ends where the character leaves the zone's top (200 + 169 / 2).
            game.Do("release left", "wait 1");
            float top = PlayerSession.Position(game.Screen(), Left).y;
            Assert.InRange(top, 284.5f, 294.5f);
            game.Do("wait 1");
            Assert.Equal(top, PlayerSession.Position(game.Screen(), Left).y);
        }
    }

    [Fact]
    public void TriggerPlateSlidesItsTargetWhileStoodOnAndBackWhenTheLastOneLeaves()
    {
        using (PlayerSession game = PlayerSession.WithPlayerPrefs(Progress.Replace("}", ", \"IsColorBlind\": \"True\"}")))
        {
            game.PlayLevel(4);
            // The plate keeps its half transparency in the colour-blind palette.
            Assert.Equal(0.5f, Obstacles(game.Screen())[0].alpha);

            // Down onto the plate at (-800, -300) (y -350..-250); the wall at (0, 0) slides to
            // (0, 450) in 1 s.
            game.Stick("left", 0, -100);
            game.Do("wait 0.3", "release left", "wait 1.5");
            string screen = game.Screen();
            Assert.InRange(PlayerSession.Position(screen, Left).y, -434.5f, -165.5f);
            AssertNear(-800f, -300f, Obstacles(screen)[0], 0f);
            AssertNear(0f, 450f, Obstacles(screen)[1], 0f);

            // The right character walks under the left one onto the plate's lower edge and off
            // again (the left stick is held still, so neither times out); the left one stays on.
            game.Stick("right", 0, -100);
            game.Do("wait 0.9", "release right", "wait 1.5", "press left 500 500");
            game.Stick("right", -100, 0);
            game.Do("wait 4.4", "release right", "wait 1.5");
            Assert.True(PlayerSession.Position(game.Screen(), Right).x < -615f, "right not on the plate");
            game.Stick("right", 100, 0);
            game.Do("wait 1", "release right", "release left", "wait 1.5");
            screen = game.Screen();
            Assert.True(PlayerSession.Position(screen, Right).x > -615f, "right still on the plate");
            AssertNear(0f, 450f, Obstacles(screen)[1], 0f);

            game.Stick("left", 0, 100);
            game.Do("wait 0.5", "release left", "wait 1.5");
            screen = game.Screen();
            Assert.True(PlayerSession.Position(screen, Left).y > -165.5f, "still on the plate:\n" + screen);
            AssertNear(0f, 0f, Obstacles(screen)[1], 0f);
        }
    }

    [Fact]
    public void HiddenWallAppearsWhenTouchedAndPushesTheCharacterBackOnce_ThenBlocksWithoutKilling()
    {
        using (PlayerSession game = Level(5))
        {
            // The wall at (-400, 0) is touched once the character passes x = -535; the stick is
            // let go just before, so the character coasts into it.
            game.Stick("left", 100, 0);
            string output = game.Do("wait 0.7", "release left", "wait 0.1");
            string screen = game.Screen();
            Assert.Equal(0f, Obstacles(screen)[0].alpha);
            Assert.InRange(PlayerSession.Position(screen, Left).x, -560f, -535f);

            output += game.Do("wait 0.4");
            screen = game.Screen();
            Assert.Equal(1f, Obstacles(screen)[0].alpha);
            float pushed = PlayerSession.Position(screen, Left).x;
            Assert.InRange(pushed, -650f, -600f);

            output += game.Do("wait 1");
            Assert.Equal(pushed, PlayerSession.Position(game.Screen(), Left).x);

            // Shown, it pushes no more and doesn't kill: it blocks a character that walks into it.
            game.Stick("left", 100, 0);
            output += game.Do("wait 1");
            screen = game.Screen();
            Assert.Equal(-535f, PlayerSession.Position(screen, Left).x, 0.01f);
            Assert.Equal(1f, Obstacles(screen)[0].alpha);
            Assert.DoesNotContain("Lose", output);
        }
    }

    [Fact]
    public void WallThatDoesNotKillBlocksACharacterAtItsEdge_AndPlayGoesOn()
    {
        using (PlayerSession game = new PlayerSession("Game", root))
        {
            // Chapter 2's level 1: a Static wall with IsKill off spans x -100..100 and y 250..350.
            game.PlayLevel(1, 2);
            game.Stick("left", 0, 100);
            game.Do("wait 0.7", "release left", "wait 0.5", "press right 1400 500");
            game.Stick("left", 100, 0);
            string output = game.Do("wait 2");
            string screen = game.Screen();
            Assert.Equal(-185f, PlayerSession.Position(screen, Left).x, 0.01f);
            Assert.Contains("State: InGame", screen);
            Assert.DoesNotContain("Lose", output);
        }
    }

    [Fact]
    public void RemoteControlSwitchNeedingBothMovesItsTargetOnlyOnceBothEntered()
    {
        using (PlayerSession game = Level(6))
        {
            // The switch spans y -400..-300 under both characters; its target waits at (0, 100).
            game.Stick("left", 0, -100);
            game.Do("wait 0.6", "release left", "wait 1.5");
            string screen = game.Screen();
            Assert.True(PlayerSession.Position(screen, Left).y < -215.5f, "left not on the switch:\n" + screen);
            AssertNear(0f, 100f, Obstacles(screen)[1], 0f);

            game.Stick("right", 0, -100);
            game.Do("wait 0.6", "release right", "wait 1.5");
            AssertNear(0f, 300f, Obstacles(game.Screen())[1], 0f);
        }
    }

    PlayerSession Level(int level)
    {
        PlayerSession game = new PlayerSession("Game", root);
        game.PlayLevel(level);
        return game;
    }

    public void Dispose()
    {
        Directory.Delete(root, true);
    }

    /// <summary>The play field's obstacles in level order, as the screen prints them.</summary>
    static List<(float x, float y, float alpha)> Obstacles(string screen)
    {
        return Regex.Matches(screen, @"^Environment Environments/Environment\(Clone\) \((-?[\d.]+), (-?[\d.]+)\) alpha ([\d.]+)", RegexOptions.Multiline)
            .Select(m => (Number(m.Groups[1].Value), Number(m.Groups[2].Value), Number(m.Groups[3].Value)))
            .ToList();
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static void AssertNear(float x, float y, (float x, float y, float alpha) actual, float tolerance)
    {
        Assert.True(Math.Abs(actual.x - x) <= tolerance && Math.Abs(actual.y - y) <= tolerance,
            "expected (" + x + ", " + y + ") within " + tolerance + ", was (" + actual.x + ", " + actual.y + ")");
    }
}
