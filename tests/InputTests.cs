/*
 * Checks UIJoystick's rim and direction and the events InputHandler raises, using sticks and a
 * handler whose fields are wired by hand. The recorder methods append (name, time) pairs to a log
 * when subscribed to InputHandler's static events. Each test then drives presses, releases and
 * frames and compares the log. Because the events are static, Dispose removes every recorder so a
 * later test never writes into this instance's log. Removing a delegate that was never added does
 * nothing in C#.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The on-screen sticks: rim and direction, the one-stick count and the idle hint.</summary>
public class InputTests : IDisposable
{
    readonly EngineScope scope = new EngineScope();
    /// <summary>
    /// Each entry is the event name and its time argument, with 0 for events that carry none.
    /// </summary>
    readonly List<(string, float)> log = new List<(string, float)>();

    void Started()
    {
        log.Add(("start", 0f));
    }

    void Updated(Side side, float time)
    {
        log.Add((side.ToString(), time));
    }

    void Ended()
    {
        log.Add(("end", 0f));
    }

    void Hinted(bool isShown)
    {
        log.Add(("hint " + isShown, 0f));
    }

    public void Dispose()
    {
        InputHandler.onInputCountStart -= Started;
        InputHandler.onInputCountTimeUpdate -= Updated;
        InputHandler.onInputCountEnd -= Ended;
        InputHandler.onShowHint -= Hinted;
        scope.Dispose();
    }

    static T Child<T>(Component parent) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        // The object already has a RectTransform from its constructor, so for that type the
        // transform is returned instead of adding a second one.
        return typeof(T) == typeof(RectTransform) ? (T)(Component)go.transform : go.AddComponent<T>();
    }

    UIJoystick Stick()
    {
        UIJoystick stick = scope.Add<UIJoystick>(true);
        stick.rectTrans = (RectTransform)stick.transform;
        stick.stickRectTrans = Child<RectTransform>(stick);
        stick.image_background = Child<Image>(stick);
        stick.image_stick = Child<Image>(stick);
        stick.canvasGroup = stick.gameObject.AddComponent<CanvasGroup>();
        // The rim: the knob's offset from the centre is clamped to this length.
        stick.radius = 100f;
        return stick;
    }

    InputHandler Handler()
    {
        InputHandler handler = scope.Add<InputHandler>(true);
        handler.canvas = handler.gameObject.AddComponent<Canvas>();
        handler.canvasGroup = handler.gameObject.AddComponent<CanvasGroup>();
        handler.leftStick = Stick();
        handler.rightStick = Stick();
        handler.isEnable = true;
        return handler;
    }

    static PointerEventData Touch(float x, float y)
    {
        return new PointerEventData { position = new Vector2(x, y) };
    }

    static void Near(Vector2 expected, Vector2 actual)
    {
        // Vectors count as equal within 0.001 in length.
        Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void StickBeyondTheRimLandsOnIt_InsideItStaysPut_DirectionFollowsTheAngle()
    {
        UIJoystick stick = Stick();
        stick.InitStick(new Vector2(500f, 500f));

        // The offset (300,400) has length 500, past the rim, so the knob lands on the rim at
        // (60,80) and the direction is (0.6,0.8).
        stick.UpdateStick(new Vector2(800f, 900f));
        Near(new Vector2(60f, 80f), stick.stickRectTrans.anchoredPosition);
        Near(new Vector2(0.6f, 0.8f), stick.stickDirection);

        // The offset (-30,-40) has length 50, inside the rim, so it is kept. The direction is
        // offset/radius, so its length falls below 1.
        stick.UpdateStick(new Vector2(470f, 460f));
        Near(new Vector2(-30f, -40f), stick.stickRectTrans.anchoredPosition);
        Near(new Vector2(-0.3f, -0.4f), stick.stickDirection);

        stick.UpdateStick(new Vector2(100f, 800f));
        Near(new Vector2(-80f, 60f), stick.stickRectTrans.anchoredPosition);
        Near(new Vector2(-0.8f, 0.6f), stick.stickDirection);

        // Offset (50,-50) gives (0.5,-0.5), whose length is about 0.71, so the direction is not
        // normalised.
        stick.UpdateStick(new Vector2(550f, 450f));
        Near(new Vector2(0.5f, -0.5f), stick.stickDirection);
    }

    [Fact]
    public void OneStickCountStartsOnceNamesTheLoneSide_EndsWhenBothOrNoneAreHeld()
    {
        InputHandler handler = Handler();
        InputHandler.onInputCountStart += Started;
        InputHandler.onInputCountTimeUpdate += Updated;
        InputHandler.onInputCountEnd += Ended;

        // Left alone starts a count with three Left updates. Adding right ends it, since both are
        // held. Releasing left starts a new count for Right. Releasing right ends it.
        handler.OnLeftAreaPressed(Touch(300f, 500f));
        EngineScope.Frames(3);
        handler.OnRightAreaPressed(Touch(1600f, 500f));
        EngineScope.Frames(2);
        handler.OnLeftAreaReleased();
        EngineScope.Frames(2);
        handler.OnRightAreaReleased();
        EngineScope.Frames(2);

        Assert.Equal(new[] { "start", "Left", "Left", "Left", "end", "start", "Right", "Right", "end" }, log.Select(e => e.Item1));
        // The fourth entry is the third Left update, with time 3/30, so each frame advances the
        // count by 1/30 s.
        Assert.Equal(3f / 30f, log[3].Item2, 3);
        Assert.Equal(2f / 30f, log[7].Item2, 3);
    }

    [Fact]
    public void HintShowsOnceAfterTenIdleSeconds_AStickResetsTheIdleTimeAndHidesIt()
    {
        InputHandler handler = Handler();
        InputHandler.onShowHint += Hinted;

        // 240 frames is 8 s of idling. The press and release that follow reset the idle time.
        EngineScope.Frames(240);
        handler.OnLeftAreaPressed(Touch(300f, 500f));
        EngineScope.Frames(1);
        handler.OnLeftAreaReleased();
        // 290 frames after the release is about 9.7 s, short of the hint; 20 more frames pass 10
        // s.
        EngineScope.Frames(290);
        Assert.Empty(log);

        EngineScope.Frames(20);
        Assert.Equal(new[] { "hint True" }, log.Select(e => e.Item1));
        EngineScope.Frames(60);
        Assert.Single(log);

        // The press hides the hint at once, with no frame between.
        handler.OnRightAreaPressed(Touch(1600f, 500f));
        Assert.Equal(new[] { "hint True", "hint False" }, log.Select(e => e.Item1));
    }
}
