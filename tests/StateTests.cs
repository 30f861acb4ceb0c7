/*
 * Unit tests that call GameController, LevelController and Chapter directly inside an EngineScope.
 * GameController keeps its state in static fields and static events. The constructor therefore
 * captures the three state fields, and Dispose restores them and unsubscribes Record, so one
 * test's history cannot leak into another. Record collects each old/new pair from whichever event
 * a test subscribes it to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>The state history, the delayed after-event, chapter unlocking and the level order.</summary>
public class StateTests : IDisposable
{
    readonly EngineScope scope = new EngineScope();
    /// <summary>
    /// Captured when the instance is built, before the test changes anything.
    /// </summary>
    readonly (GameState, GameState, GameState) saved = (GameController.currentState, GameController.lastState, GameController.previousState);
    readonly List<(GameState, GameState)> events = new List<(GameState, GameState)>();

    void Record(GameState oldState, GameState newState)
    {
        events.Add((oldState, newState));
    }

    public void Dispose()
    {
        GameController.onGameStateChangedBefore -= Record;
        GameController.onGameStateChangedAfter -= Record;
        (GameController.currentState, GameController.lastState, GameController.previousState) = saved;
        scope.Dispose();
    }

    [Fact]
    public void BackStateWalksTheHistoryBack_RemoveTopStateDropsOneStep()
    {
        // Only the before event is recorded here; the list fills without any frames running.
        GameController.onGameStateChangedBefore += Record;
        GameController.currentState = GameState.Title;
        GameController.lastState = GameState.None;

        GameController.ChangeState(GameState.ChapterMenu, -1f);
        GameController.ChangeState(GameState.LevelMenu, -1f);
        GameController.ChangeState(GameState.InGame, -1f);
        // lastState is the state the current one was entered from, which for InGame is LevelMenu.
        Assert.Equal(GameState.LevelMenu, GameController.lastState);

        // Going back from InGame lands on LevelMenu and makes ChapterMenu the last state. InGame
        // is kept as previousState, the state just left.
        GameController.BackState(-1f);
        Assert.Equal((GameState.LevelMenu, GameState.ChapterMenu, GameState.InGame), (GameController.currentState, GameController.lastState, GameController.previousState));

        GameController.ChangeState(GameState.InGame, -1f);
        // RemoveTopState drops LevelMenu from the history without changing the current state, so
        // lastState becomes ChapterMenu. The recorded list shows it raises no event.
        GameController.RemoveTopState();
        Assert.Equal((GameState.InGame, GameState.ChapterMenu), (GameController.currentState, GameController.lastState));

        // Two steps back lead to ChapterMenu and then Title, where the history is empty (None).
        GameController.BackState(-1f);
        GameController.BackState(-1f);
        Assert.Equal((GameState.Title, GameState.None), (GameController.currentState, GameController.lastState));
        Assert.Equal(new[]
        {
            (GameState.Title, GameState.ChapterMenu), (GameState.ChapterMenu, GameState.LevelMenu), (GameState.LevelMenu, GameState.InGame),
            (GameState.InGame, GameState.LevelMenu), (GameState.LevelMenu, GameState.InGame), (GameState.InGame, GameState.ChapterMenu),
            (GameState.ChapterMenu, GameState.Title)
        }, events);
    }

    [Fact]
    public void AfterEventWaitsItsDelayInFrames_ANewChangeRestartsIt()
    {
        // The after event is timed by a live GameController component, so the test adds one.
        scope.Add<GameController>();
        GameController.onGameStateChangedAfter += Record;
        GameController.currentState = GameState.Title;

        // The first change waits 0.25 s; after 5 frames a second change restarts the wait. Seven
        // more frames pass with nothing fired, and the eighth fires it. Only the later pair,
        // ChapterMenu to LevelMenu, ever arrives.
        GameController.ChangeState(GameState.ChapterMenu, 0.25f);
        EngineScope.Frames(5);
        GameController.ChangeState(GameState.LevelMenu, 0.25f);
        EngineScope.Frames(7);
        Assert.Empty(events);

        EngineScope.Frames(1);
        Assert.Equal(new[] { (GameState.ChapterMenu, GameState.LevelMenu) }, events);
        EngineScope.Frames(10);
        Assert.Single(events);

        GameController.BackState(-1f);
        GameController.BackState(-1f);
    }

    [Fact]
    public void ChapterUnlocksWhenThePreviousIsFinished_NextAndLastChapterStopAtTheEnd()
    {
        // LevelController comes from the scope and supplies two chapters.
        LevelController levels = scope.Add<LevelController>();
        Chapter first = levels.GetChapter(0);
        Chapter second = levels.GetChapter(1);
        Assert.Equal(2, levels.GetNumChapter());
        Assert.True(levels.IsChapterUnlocked(0));

        // The loop starts at 1, so level 0 of the first chapter stays without a result, and that
        // is enough to keep chapter 1 locked.
        for (int i = 1; i < first.numLevel; i++)
            GameData.SetGameResult(first.id, i, 50);
        Assert.False(levels.IsChapterUnlocked(1));
        Assert.Equal(0, levels.GetLastChapterIndex());

        // Even a result of 0 counts as finished; it unlocks chapter 1 and makes it the last
        // chapter index.
        GameData.SetGameResult(first.id, 0, 0);
        Assert.True(levels.IsChapterUnlocked(1));
        Assert.Equal(1, levels.GetLastChapterIndex());
        GameData.SetGameResult(second.id, 0, 100);
        // A result in the final chapter still leaves the last index at 1, because there is no
        // chapter beyond it.
        Assert.Equal(1, levels.GetLastChapterIndex());

        levels.SetCurrentChapter(0);
        Assert.Same(second, levels.GetNextChapter());
        levels.SetCurrentChapter(1);
        // From the final chapter, GetNextChapter returns that same chapter instead of running past
        // the end.
        Assert.Same(second, levels.GetNextChapter());
    }

    [Fact]
    public void NextLevelIsTheFirstWithoutAResult_OrTheLastWhenAllHaveOne()
    {
        Chapter chapter = new Chapter("Test");
        for (int i = 0; i < 3; i++)
            chapter.AddLevel(-1);
        Assert.Equal(0, chapter.GetNextLevelIndex());

        GameData.SetGameResult("Test", 0, 50);
        GameData.SetGameResult("Test", 2, 50);
        // Gaps count: level 1 is the first without a result even though level 2 has one.
        Assert.Equal(1, chapter.GetNextLevelIndex());

        GameData.SetGameResult("Test", 1, 0);
        // When all three levels have results, the last index, 2, is returned.
        Assert.Equal(2, chapter.GetNextLevelIndex());
    }

    [Fact]
    public void AddLevelAppendsOrInserts_AndReturnsTheNewLevelsIndex()
    {
        Chapter chapter = new Chapter("Test");
        // An index of -1 appends and returns the new last index.
        Assert.Equal(0, chapter.AddLevel(-1));
        Assert.Equal(1, chapter.AddLevel(-1));
        List<Level> old = chapter.levelList.ToList();

        // Inserting at 1 keeps the other levels in their old order and returns the index where the
        // new level actually landed.
        int index = chapter.AddLevel(1);
        Level added = chapter.levelList.Single(l => !old.Contains(l));
        Assert.Equal(old, chapter.levelList.Where(l => l != added));
        Assert.Equal(chapter.levelList.IndexOf(added), index);
    }
}
