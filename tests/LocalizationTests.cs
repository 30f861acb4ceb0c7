/*
 * Checks how LocalizationController picks a language from the device's UI culture, and how it
 * steps through its language list with wrap-around. The controller's language is static, and the
 * tests change the UI culture. So the constructor captures both, and Dispose restores them and
 * removes the update counter, keeping later tests unaffected.
 */
using System;
using System.Globalization;
using Xunit;

/// <summary>The language taken from the device's locale, and the language list's wrap.</summary>
public class LocalizationTests : IDisposable
{
    readonly EngineScope scope = new EngineScope();
    /// <summary>
    /// Captured when the test instance is built, before the test body changes anything.
    /// </summary>
    readonly CultureInfo uiCulture = CultureInfo.CurrentUICulture;
    readonly GameLanguage language = LocalizationController.currentLanguage;
    int updates;

    void Updated()
    {
        updates++;
    }

    public void Dispose()
    {
        LocalizationController.onLocalizationUpdated -= Updated;
        CultureInfo.CurrentUICulture = uiCulture;
        LocalizationController.currentLanguage = language;
        scope.Dispose();
    }

    /// <summary>The language a controller waking on a device with that locale picks and saves.</summary>
    GameLanguage DeviceLanguage(string locale)
    {
        CultureInfo.CurrentUICulture = new CultureInfo(locale);
        scope.Add<LocalizationController>();
        // The chosen language is also stored in GameData.
        Assert.Equal(LocalizationController.currentLanguage, GameData.currentLanguage);
        return LocalizationController.currentLanguage;
    }

    [Fact]
    public void DeviceLocaleChoosesTheLanguage_PortugueseByCountry_ChineseByScript()
    {
        // Portuguese is split by country and Chinese by script.
        Assert.Equal(GameLanguage.PortugeseBrazil, DeviceLanguage("pt-BR"));
        Assert.Equal("Português (Brasil)", LocalizationController.Translate("Language"));
        Assert.Equal(GameLanguage.PortugesePortugal, DeviceLanguage("pt-PT"));
        Assert.Equal(GameLanguage.ChineseSimplified, DeviceLanguage("zh-CN"));
        Assert.Equal(GameLanguage.ChineseTraditional, DeviceLanguage("zh-TW"));
        // Austrian German maps to German by language alone, and an unlisted language such as Dutch
        // falls back to English.
        Assert.Equal(GameLanguage.German, DeviceLanguage("de-AT"));
        Assert.Equal(GameLanguage.English, DeviceLanguage("nl-NL"));
    }

    [Fact]
    public void NextFromTheLastIsTheFirst_PrevFromTheFirstIsTheLast()
    {
        LocalizationController.onLocalizationUpdated += Updated;
        // Spanish is the last language. The counter is subscribed before this assignment, and the
        // final count is 2, so a direct assignment raises no update.
        LocalizationController.currentLanguage = GameLanguage.Spanish;

        LocalizationController.NextLanguage();
        Assert.Equal((GameLanguage.English, GameLanguage.English), (LocalizationController.currentLanguage, GameData.currentLanguage));
        Assert.Equal("English", LocalizationController.Translate("Language"));

        LocalizationController.PrevLanguage();
        Assert.Equal((GameLanguage.Spanish, GameLanguage.Spanish), (LocalizationController.currentLanguage, GameData.currentLanguage));
        Assert.Equal("Español", LocalizationController.Translate("Language"));
        Assert.Equal(2, updates);
    }
}
