/*
 * Follows a first launch second by second: at 1.2 s the loading scene shows its third dot, and by
 * 3 s the main menu is up with its music, an interstitial loaded and no engine errors.
 */
using Xunit;

namespace Tests
{
    public class LaunchTests
    {
        [Fact]
        public void LoadingScreenLightsItsDotsThenShowsTheMainMenuWithItsMusic()
        {
            using var game = new Game(toMenu: false);
            game.Run("wait 1.2");
            string loading = game.Show();
            Assert.Contains("scene 00_LoadingScreen", loading);
            Assert.Contains("Dot3", loading);

            game.Run("wait 1.8");
            string menu = game.Show();
            Assert.Contains("scene 01_MainMenu | state MainMenu", menu);
            Assert.Contains("music Menu playing", menu);
            Assert.Contains("[ads] interstitial YOUR_INTERSTITIAL_ID loaded", game.Output);
            Assert.Equal(0, UnityEngine.Engine.ErrorCount);
        }
    }
}
