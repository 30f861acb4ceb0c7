/*
 * Drives the game scene end to end through PlayerSession. Each test opens a session on its own
 * save root, sends click and wait commands, and then checks three things: the screen dump, the
 * printed output and the saved player prefs. Several tests open a second session on the same root
 * inside the first, to show that what the first wrote to disk is read back on start. Dispose
 * deletes the root, so tests never share saved state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using Xunit;

public class SettingsTests : IDisposable
{
    /// <summary>
    /// Button names used in two ways: looked up as UIButton objects to check their colour, and as
    /// screen entries to check their label text. Rate, Support and Close are included so the
    /// palette check also covers buttons that are not toggles.
    /// </summary>
    static readonly string[] Labels = { "Music", "SFX", "ColorBlind", "Language", "Rate", "Support", "Close" };

    /// <summary>
    /// xUnit builds one instance per test, so every test gets a fresh root folder, which Dispose
    /// then removes.
    /// </summary>
    readonly string root = PlayerSession.NewRoot();

    [Fact]
    public void SettingsSwitchSoundPaletteAndLanguage_AndSurviveARestart()
    {
        using (PlayerSession game = new PlayerSession("Game", root))
        {
            OpenSettings(game);
            // A fresh save starts with sound on, the normal palette and English labels.
            AssertSettings(game, true, new Color(102, 171, 140));
            AssertLabels(game.Screen(), Texts(game, "English"));

            // Toggles each of the four settings once, then runs half a second of frames before the
            // state is read back.
            game.Do("click Music", "click SFX", "click ColorBlind", "click Language", "wait 0.5");
            AssertSettings(game, false, new Color(155, 155, 155));
            AssertLabels(game.Screen(), Texts(game, "ChineseSimplified"));

            // After a scene reload no destroyed menu follows the settings.
            game.Type("GameController").GetMethod("ChangeScene").Invoke(null, new object[] { "Game" });
            game.Do("wait 1");
            // Each handler's Target is read through dynamic and cast to bool. Unity objects
            // convert to false once destroyed, so a destroyed menu that is still subscribed fails
            // this check.
            foreach (string setting in new[] { "onColorBlindSettingUpdated", "onMusicSettingUpdated", "onSFXSettingUpdated" })
                Assert.All(((Delegate)game.Static("GameData", setting)).GetInvocationList(), handler => Assert.True((bool)(dynamic)handler.Target));

            // A second session on the same root must show the toggled values, which it can only
            // get from what the first session saved.
            using (PlayerSession again = new PlayerSession("Game", root))
            {
                OpenSettings(again);
                AssertSettings(again, false, new Color(155, 155, 155));
                AssertLabels(again.Screen(), Texts(again, "ChineseSimplified"));
            }
        }
    }

    [Fact]
    public void RateFacebookTwitterAndSupportPrintTheirUrls()
    {
        using (PlayerSession game = new PlayerSession("Game", root))
        {
            OpenSettings(game);
            // Do returns the output printed while its commands ran, and each OpenURL call is
            // logged there.
            string output = game.Do("click Rate", "click Facebook", "click Twitter", "click Support");
            Assert.Contains("OpenURL itms-apps://itunes.apple.com/app/idYOUR_APP_ID?action=write-review", output);
            Assert.Contains("OpenURL https://www.facebook.com/examplegamestudio/", output);
            Assert.Contains("OpenURL https://twitter.com/ExampleGameStudio", output);
            // The match runs up to the newline, so the subject must end exactly there.
            Assert.Contains("OpenURL mailto:support@example.com?subject=%5BSupport%5DOur%20Ways%20(1.0)" + Environment.NewLine, output);
        }
    }

    [Fact]
    public void ViewingTheCreditsUnlocksAndReportsTheCreditsAchievement()
    {
        using (PlayerSession game = new PlayerSession("Game", root))
        {
            game.ToChapterMenu();
            string output = game.Do("click Credits", "wait 0.5");
            // Viewing the credits does two things: it reports the achievement and it stores the
            // unlocked flag in the saved prefs.
            Assert.Contains("CreditMenu/text_credits: Made by the example studio", game.Screen());
            Assert.Contains("ReportAchievement ACHIEVEMENT_ID_OUR_NAME", output);
            Assert.Contains("\"Achievement_achv.view_credit\": \"True\"", game.PlayerPrefs());
        }
    }

    [Fact]
    public void AchievementsSignInAndShowThem_AndTheNextStartSignsInAgain()
    {
        // Seeding the prefs file before start marks one achievement as unlocked without playing.
        File.WriteAllText(Path.Combine(root, "save", "PlayerPrefs.json"), "{\"Achievement_achv.die_crash_1\": \"True\"}");
        using (PlayerSession game = new PlayerSession("Game", root))
        {
            game.ToChapterMenu();
            // The session stays signed out until the Achievements button is pressed.
            Assert.False(SignedIn(game));
            string output = game.Do("click Achievements", "wait 0.5");
            Assert.True(SignedIn(game));
            Assert.Contains("Achievements: 1" + Environment.NewLine + "ACHIEVEMENT_ID_CARELESS 100% completed", output);
            Assert.Contains("\"IsLoginedPlatformSocial\": \"True\"", game.PlayerPrefs());

            using (PlayerSession again = new PlayerSession("Game", root))
            {
                // Because the signed-in flag was saved, the new session signs in within a second
                // with no click and re-reports the seeded achievement.
                output = again.Do("wait 1");
                Assert.True(SignedIn(again));
                Assert.Contains("ReportAchievement ACHIEVEMENT_ID_CARELESS", output);
            }
        }
    }

    [Fact]
    public void FirstStartTakesTheDeviceLanguage()
    {
        // Saves the real UI culture and switches to French so the first start sees a French
        // device; the finally block puts the real culture back.
        CultureInfo device = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
        try
        {
            using (PlayerSession game = new PlayerSession("Game", root))
            {
                game.ToChapterMenu();
                // Expected texts come from the game's own French localization file, so the test
                // checks the language choice rather than fixed wording.
                Dictionary<string, string> french = Texts(game, "French");
                string screen = game.Screen();
                Assert.Contains("UIChapter1/text_message: " + french["Chapter1"], screen);
                Assert.Contains("Settings/label: " + french["Settings"], screen);
                Assert.Contains("Credits/label: " + french["Credits"], screen);
                Assert.Contains("\"CurrentLanguage\": \"French\"", game.PlayerPrefs());
            }
        }
        finally
        {
            CultureInfo.CurrentUICulture = device;
        }
    }

    public void Dispose()
    {
        Directory.Delete(root, true);
    }

    /// <summary>
    /// A colour in 0–255 channels. It is a record, so Assert.Equal compares it by value.
    /// </summary>
    record Color(int r, int g, int b);

    static void OpenSettings(PlayerSession game)
    {
        game.ToChapterMenu();
        game.Do("click Settings", "wait 0.5");
    }

    /// <summary>Both volumes and off marks follow the sound setting; every button has the palette's colour.</summary>
    static void AssertSettings(PlayerSession game, bool soundOn, Color palette)
    {
        dynamic audio = game.Get("AudioController");
        Assert.Equal(soundOn ? 1f : 0f, (float)audio.bgmAudio.volume);
        Assert.Equal(soundOn ? 1f : 0f, (float)audio.sfxAudio.volume);
        Assert.Equal(!soundOn, (bool)game.Get("UISettingButton", "Music").image_off.enabled);
        Assert.Equal(!soundOn, (bool)game.Get("UISettingButton", "SFX").image_off.enabled);
        foreach (string button in Labels)
        {
            dynamic color = game.Get("UIButton", button).image.color;
            // Engine colour channels are floats from 0 to 1, so each is scaled by 255 and rounded
            // before comparing; for example 0.4 becomes 102.
            Assert.Equal(palette, new Color((int)Math.Round(color.r * 255f), (int)Math.Round(color.g * 255f), (int)Math.Round(color.b * 255f)));
        }
    }

    static void AssertLabels(string screen, Dictionary<string, string> texts)
    {
        foreach (string button in Labels)
            Assert.Contains(button + "/label: " + texts[button], screen);
    }

    /// <summary>
    /// Reads a localization file as a flat JSON object mapping keys to texts; the keys match the
    /// names in Labels.
    /// </summary>
    static Dictionary<string, string> Texts(PlayerSession game, string language)
    {
        string file = Path.Combine(game.Data, "Resources", "Localization", language + ".txt");
        return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
    }

    static bool SignedIn(PlayerSession game)
    {
        // Gets Social.localUser by reflection and reads authenticated through the ILocalUser
        // interface type.
        object user = game.Static("UnityEngine.Social", "localUser");
        return (bool)game.Type("UnityEngine.SocialPlatforms.ILocalUser").GetProperty("authenticated").GetValue(user);
    }
}
