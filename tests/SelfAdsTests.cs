/*
 * Checks the self-promotion ad card on the main menu. Each test drives a Game session with
 * scripted clicks and waits, then reads its logged Output, its Show() scene dump, the web-post log
 * in DataDir and whether CanvasSelfAds is active. The card is expected once per launch. Showing it
 * and clicking it are each reported as a web post. Without a reachable ad list it keeps its
 * placeholder sprite and posts nothing.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class SelfAdsTests
    {
        [Fact]
        public void TheAdCardShowsAnAdForThisGameAndAClickOpensItsLinkReportsAndCloses()
        {
            using var game = new Game();
            Assert.Contains("SelfAd  sprite puzzle_portrait.png", game.Show());
            Assert.Contains("[web] POST http://ads.example/SelfAds/InsertSelfAdsInfo.php Game=ColourSwitchRunner&Ad=PuzzleQuest", game.Output);

            // The short wait lets the click's handling finish before the link, the download report
            // and the closed canvas are checked.
            game.Run("click SelfAd", "wait 0.1");
            Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.example.puzzlequest", game.Output);
            // The download report is read from the web-posts.log file in DataDir, not from Output.
            Assert.Contains("InsertSelfAdsInfoDownload.php Game=ColourSwitchRunner&Ad=PuzzleQuest&SO=ANDROID", File.ReadAllText(Path.Combine(game.DataDir, "web-posts.log")));
            Assert.Null(Game.Active("CanvasSelfAds"));
        }

        [Fact]
        public void TheCardComesOncePerLaunchAndCloses()
        {
            using var game = new Game();
            game.Run("click CloseAd", "wait 0.1");
            Assert.Null(Game.Active("CanvasSelfAds"));

            // With hasPlayTutorial set, Play is expected to lead to 03_WorldSelection, so the
            // round trip returns to the menu within the same session.
            game.Save.hasPlayTutorial = true;
            game.Run("click Play", "wait 2", "click WorldsBack", "wait 2");
            Assert.Contains("scene 01_MainMenu", game.Show());
            Assert.Contains("[scene] 03_WorldSelection", game.Output);
            Assert.Null(Game.Active("CanvasSelfAds"));

            // Only a Restart brings the card back, so returning to the menu within one session
            // must not show it again.
            using var again = game.Restart();
            Assert.NotNull(Game.Active("CanvasSelfAds"));
        }

        [Fact]
        public void WithoutTheAdListTheCardKeepsItsPlaceholderAndReportsNothing()
        {
            using var game = new Game(toMenu: false);
            // WebRoot is pointed at the no-web directory under DataDir before the wait lets the
            // menu load, so the ad list request answers 404 as asserted below.
            UnityEngine.Engine.Settings.WebRoot = Path.Combine(game.DataDir, "no-web");
            game.Run("wait 3");
            Assert.Contains("petition.php -> 404", game.Output);
            Assert.Contains("SelfAd  sprite SelfAdPlaceholder", game.Show());
            Assert.DoesNotContain("[web] POST", game.Output);
        }
    }
}
