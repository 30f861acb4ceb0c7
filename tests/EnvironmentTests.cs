/*
 * Checks how an EnvironmentObj_Dynamic reads the pipe-separated main parameter and the waypoint
 * list of its EnvironmentInfo, and how the scale field drives its size while it runs. Each test
 * gets its own scope, which owns the sprite object the component sits on. SetUp builds a Dynamic
 * info with a base scale of 10×20 and hands it to the component. The scale test then starts the
 * obstacle, samples its local scale once per frame, and stops it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using UnityEngine;
using Xunit;

/// <summary>The forms of a Dynamic obstacle's main parameter.</summary>
public class EnvironmentTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a fresh scope and obstacle, and
    /// Dispose releases them.
    /// </summary>
    readonly EngineScope scope = new EngineScope();
    readonly EnvironmentObj_Dynamic dynamic;

    public EnvironmentTests()
    {
        dynamic = scope.Add<SpriteRenderer>().gameObject.AddComponent<EnvironmentObj_Dynamic>();
    }

    public void Dispose()
    {
        scope.Dispose();
    }

    void SetUp(string mainParameter, params string[] waypoints)
    {
        // The base scale 10×20 is what the dynamic scale multiplies: 1.5 gives 15×30, and "2,0.5"
        // gives 20×10.
        EnvironmentInfo info = new EnvironmentInfo(EnvironmentType.Dynamic) { mainParameter = mainParameter, scale = new Vector3(10f, 20f, 1f) };
        info.parameterList.AddRange(waypoints);
        dynamic.SetUp(info, false);
    }

    [Fact]
    public void FullListSetsEveryField_AShortListKeepsTheLaterOnes()
    {
        // Level data reads the same on a device whose culture writes decimals with a comma.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // Fields in order: path time, path type, initial delay, scale (X,Y), start delay, end
        // delay, loop type, rotation. Under de-DE, "1.5" still reads as 1.5, and the comma in
        // "2,0.5" separates the axes.
        SetUp("1.5|CatmullRom|0.5|2,0.5|0.25|0.75|Yoyo|-1", "0,0", "400,-300");
        Assert.Equal((1.5f, PathType.CatmullRom, 0.5f, 0.25f, 0.75f), (dynamic.pathTime, dynamic.pathType, dynamic.pathDelay_init, dynamic.pathDelay_start, dynamic.pathDelay_end));
        Assert.Equal((2f, 0.5f, LoopType.Yoyo, -1), (dynamic.scaleX, dynamic.scaleY, dynamic.loopType, dynamic.rotation));
        Assert.Equal(new[] { Vector3.zero, new Vector3(400f, -300f, 0f) }, dynamic.waypointList);

        // The same component is set up again. Only the first two fields change, and the rest keep
        // the values from the call above. With no waypoints the list ends up empty, so it is
        // replaced rather than appended to.
        SetUp("3|Linear");
        Assert.Equal((3f, PathType.Linear, 0.5f, 0.25f, 0.75f), (dynamic.pathTime, dynamic.pathType, dynamic.pathDelay_init, dynamic.pathDelay_start, dynamic.pathDelay_end));
        Assert.Equal((2f, 0.5f, LoopType.Yoyo, -1), (dynamic.scaleX, dynamic.scaleY, dynamic.loopType, dynamic.rotation));
        Assert.Empty(dynamic.waypointList);
    }

    [Fact]
    public void ScaleFieldTakesOneNumberForBothAxesOrAnXYPair()
    {
        SetUp("1|Linear|0|1.5");
        Assert.Equal((1.5f, 1.5f), (dynamic.scaleX, dynamic.scaleY));
        Assert.Equal(new Vector2(15f, 30f), WidestScaleInOneLoop());

        SetUp("1|Linear|0|2,0.5");
        Assert.Equal((2f, 0.5f), (dynamic.scaleX, dynamic.scaleY));
        Assert.Equal(new Vector2(20f, 10f), WidestScaleInOneLoop());
    }

    /// <summary>Plays one loop (grow for half the path time, shrink back) and gives the widest scale.</summary>
    Vector2 WidestScaleInOneLoop()
    {
        dynamic.StartEnvironment(new List<EnvironmentObj>());
        Vector3 widest = Vector3.zero;
        // Keeps the frame with the widest x and takes its y from the same frame, so one sample
        // gives both axes.
        for (int i = 0; i < 32; i++)
        {
            EngineScope.Frames(1);
            if (dynamic.transform.localScale.x > widest.x)
                widest = dynamic.transform.localScale;
        }
        dynamic.StopEnvironment();
        // Both axes are rounded to whole numbers before the caller compares them.
        return new Vector2(MathF.Round(widest.x), MathF.Round(widest.y));
    }
}
