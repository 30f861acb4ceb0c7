/*
 * A Start click one second in leaves the title screen in place; the same click at about six
 * seconds reaches the chapter menu and shows its first chapter text.
 */
using Xunit;

public class TitleTests
{
    [Fact]
    public void TapDuringOpeningIsOnlyCounted_TapAfterItReachesChapterMenu()
    {
        using (PlayerSession game = new PlayerSession())
        {
            game.Do("wait 1", "click Start", "wait 3");
            Assert.Contains("State: Title", game.Screen());

            game.Do("wait 2", "click Start", "wait 2");
            string screen = game.Screen();
            Assert.Contains("State: ChapterMenu", screen);
            Assert.Contains("UIChapter1/text_message: Together", screen);
        }
    }
}
