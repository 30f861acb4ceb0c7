/*
 * Runs the Tools scene, reading object positions from the screen dump with PlayerSession.Position
 * and also checking the console output of the scene's test class. Keys A and S start and stop the
 * scripted movements, and waits advance scene time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class ToolsTests
{
    [Fact]
    public void KeyAWalksBothGifCharactersAlongTheirWaypointsAndFadesTheCanvasIn()
    {
        using (PlayerSession tools = new PlayerSession("Tools"))
        {
            tools.Do("wait 1");
            Assert.DoesNotContain("GifCanvas/text_title", tools.Screen());

            // Left: (-800, 0) -> (-500, 200) -> (-85, 0) in 3 s; the right one mirrors it.
            tools.Do("key A", "wait 1");
            string screen = tools.Screen();
            (float x, float y) left = PlayerSession.Position(screen, "GifLeft");
            Assert.InRange(left.x, -750f, -550f);
            // On the first leg x goes from -800 to -500 while y rises from 0 to 200, so y = (x +
            // 800) × 2/3; for example, x = -650 gives y = 100.
            Assert.Equal((left.x + 800f) * 2f / 3f, left.y, 0.05f);
            // The right character is the left one mirrored through the origin.
            Assert.Equal((-left.x, -left.y), PlayerSession.Position(screen, "GifRight"));

            // They arrive after 3 s; the canvas fades in from 3.5 s for 1.2 s.
            tools.Do("wait 2.4");
            screen = tools.Screen();
            Assert.Equal((-85f, 0f), PlayerSession.Position(screen, "GifLeft"));
            Assert.Equal((85f, 0f), PlayerSession.Position(screen, "GifRight"));
            Assert.DoesNotContain("GifCanvas/text_title", screen);

            // At 4.9 s the fade is past 3.5 + 1.2 = 4.7 s, so it is complete and alpha is 1.
            tools.Do("wait 1.5");
            Assert.Contains("GifCanvas/text_title: GIF", tools.Screen());
            Assert.Equal(1f, (float)tools.Get("UnityEngine.CanvasGroup", "GifCanvas").alpha);
        }
    }

    [Fact]
    public void TestPathLoopsAlongItsWaypointsOnAAndStopsOnS()
    {
        using (PlayerSession tools = new PlayerSession("Tools"))
        {
            // Waypoints (0, 200), (200, 0), (0, -200), (-200, 0), closed into a 1 s loop.
            tools.Do("wait 1");
            // The path stays at the origin until A is pressed.
            Assert.Equal((0f, 0f), TestPath(tools));
            tools.Do("key A", "wait 0.5");
            // Half of the 1 s loop puts it at (0, -200). It has moved 0.2 s later, and 0.8 s more
            // completes the loop back to the same point.
            Assert.Equal((0f, -200f), TestPath(tools));
            tools.Do("wait 0.2");
            Assert.NotEqual((0f, -200f), TestPath(tools));
            tools.Do("wait 0.8");
            Assert.Equal((0f, -200f), TestPath(tools));

            // After S it stays where it stopped, even across later waits.
            tools.Do("key S", "wait 0.2");
            Assert.Equal((0f, -200f), TestPath(tools));
            tools.Do("wait 0.5");
            Assert.Equal((0f, -200f), TestPath(tools));
        }
    }

    [Fact]
    public void TestClassLogsTheListHelpersOutputAtStart()
    {
        using (PlayerSession tools = new PlayerSession("Tools"))
        {
            string output = tools.Do("wait 0.1");
            // The trailing empty item makes the match include the newline after the last logged
            // line.
            Assert.Contains(string.Join(Environment.NewLine, "Serialize", "ha|pk", "Deserialize", "ha", "ss", ""), output);
        }
    }

    [Fact]
    public void WandererMovesAlongItsContainersWaypoints()
    {
        (float x, float y)[] waypoints = { (-600f, 300f), (600f, 300f), (600f, -300f), (-600f, -300f), (0f, 0f) };
        using (PlayerSession tools = new PlayerSession("Tools"))
        {
            // At 100 units a second it is never more than 2 units from a waypoint it passes, frame by frame.
            List<(float x, float y)> passed = new List<(float x, float y)>();
            // Reads the position after every 1/30 s step, for 27 seconds in total.
            for (int frame = 0; frame < 30 * 27; frame++)
            {
                (float x, float y) at = PlayerSession.Position(tools.Do("wait 0.0333", "screen"), "Wanderer");
                foreach ((float x, float y) waypoint in waypoints.Where(w => Math.Abs(w.x - at.x) <= 2f && Math.Abs(w.y - at.y) <= 2f))
                {
                    // A waypoint counts again only if a different one was passed in between, so
                    // lingering near it over several frames adds it once.
                    if (passed.Count == 0 || passed[passed.Count - 1] != waypoint)
                        passed.Add(waypoint);
                }
            }

            // One chain of four waypoints, then the next chain goes on from where it ended.
            Assert.True(passed.Count >= 5, "passed only " + string.Join(", ", passed));
            // The first four waypoints passed are all different ones.
            Assert.Equal(4, passed.Take(4).Distinct().Count());
        }
    }

    static (float x, float y) TestPath(PlayerSession tools)
    {
        return PlayerSession.Position(tools.Screen(), "TestPath");
    }
}
