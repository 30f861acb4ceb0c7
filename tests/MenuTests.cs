/*
 * Checks the chapter and level menus through a PlayerSession started from chosen PlayerPrefs.
 * Chapter 2 stays closed until all six chapter-1 results exist. A level opens once the one before
 * it has a result. A level with a result previews the saved file, and Play enters that level.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Vector2 = UnityEngine.Vector2;

public class MenuTests
{
    [Fact]
    public void Chapter2IsUnavailableUntilChapter1IsFinished_ChoosingAChapterOpensItsLevelMenu()
    {
        using (PlayerSession game = new PlayerSession())
        {
            game.ToChapterMenu();
            string screen = game.Screen();
            Assert.Contains("UIChapter1/text_message: Together", screen);
            Assert.DoesNotContain("UIChapter2/", screen);
            // A click on the locked chapter reports "Not clickable" and leaves the chapter menu in
            // place.
            Assert.Contains("Not clickable: Chapter2", game.Do("click Chapter2", "wait 0.5"));
            Assert.Contains("State: ChapterMenu", game.Screen());

            screen = game.Do("click Chapter1", "wait 0.5", "screen");
            Assert.Contains("State: LevelMenu", screen);
            Assert.Contains("Level6/text_button: 6", screen);
            // The preview shows level 1's Static obstacle.
            Assert.Contains("Environment LevelPreviewEnvironments/Environment(Clone) (-800.00, 300.00)", screen);
        }

        // Builds {"GameResult_1_0": 50, …, "GameResult_1_5": 50}, a result for each of the six
        // chapter-1 levels.
        string chapter1Finished = "{" + string.Join(", ", Enumerable.Range(0, 6).Select(i => "\"GameResult_1_" + i + "\": 50")) + "}";
        using (PlayerSession game = PlayerSession.WithPlayerPrefs(chapter1Finished))
        {
            game.ToChapterMenu();
            Assert.Contains("UIChapter2/text_message: Apart", game.Screen());

            string screen = game.Do("click Chapter2", "wait 0.5", "screen");
            Assert.Contains("State: LevelMenu", screen);
            Assert.Contains("Level1/text_button: 1", screen);
            // Only level 1 of chapter 2 is listed.
            Assert.DoesNotContain("Level2/", screen);
            Assert.Contains("Environment LevelPreviewEnvironments/Environment(Clone) (0.00, 300.00)", screen);
        }
    }

    [Fact]
    public void LevelAfterTheNextUnplayedIsLocked_AWonLevelPreviewsItsSavedResult_PlayEntersIt()
    {
        // Only level 1 has a result, so level 2 opens and level 3 stays locked.
        using (PlayerSession game = PlayerSession.WithPlayerPrefs("{\"GameResult_1_0\": 40}"))
        {
            Result saved = new Result
            {
                chapterID = "1",
                levelIndex = 0,
                characterPos_left = new Vector2(-150f, 20f),
                characterPos_right = new Vector2(-10f, 20f),
                footprintList =
                {
                    new Footprint { position = new Vector2(-700f, -40f), angle = 0f, time = 1f, side = Side.Left },
                    new Footprint { position = new Vector2(700f, -40f), angle = 180f, time = 2f, side = Side.Right },
                    new Footprint { position = new Vector2(-660f, -10f), angle = 0f, time = 3f, side = Side.Left },
                },
            };
            Directory.CreateDirectory(Path.Combine(game.Save, "Result"));
            // Written where the game reads the result of chapter 1, level index 0.
            File.WriteAllText(Path.Combine(game.Save, "Result", "Result_1_0.txt"), saved.ToJson().Print(true));

            game.ToChapterMenu();
            game.Do("click Chapter1", "wait 0.5", "click Level2");
            string screen = game.Screen();
            // The result 40 shows as a fill of 0.40.
            Assert.Contains("Level1/image_resultLeft: fill 0.40", screen);
            Assert.Contains("Environment LevelPreviewEnvironments/Environment(Clone) (0.00, 300.00)", screen);
            // Clicking the locked Level3 leaves the screen exactly as it was.
            Assert.Equal(screen, game.Do("click Level3", "screen"));

            screen = game.Do("click Level1", "screen");
            Assert.Contains("Environment LevelPreviewEnvironments/Environment(Clone) (-800.00, 300.00)", screen);
            // The preview places the characters at the saved end positions.
            Assert.Equal((-150f, 20f), PlayerSession.Position(screen, "LevelPreview/PreviewCharacterLeft"));
            Assert.Equal((-10f, 20f), PlayerSession.Position(screen, "LevelPreview/PreviewCharacterRight"));
            IEnumerable<dynamic> shown = game.Get("LevelPreview").GetFootprintList();
            Assert.Equal(new[] { "Left (-700.00, -40.00)", "Right (700.00, -40.00)", "Left (-660.00, -10.00)" },
                shown.Select(f => (string)(f.footprint.side + " " + f.footprint.position)));

            screen = game.Do("click Play", "wait 1", "screen");
            Assert.Contains("State: InGame", screen);
            Assert.Contains("Environment Environments/Environment(Clone) (-800.00, 300.00)", screen);
            // Play starts the left character at (−800, 0), not at the previewed saved position.
            Assert.Equal((-800f, 0f), PlayerSession.Position(screen, "Character CharacterLeft"));
        }
    }
}
