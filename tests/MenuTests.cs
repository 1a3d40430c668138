/*
 * Walks the main menu's panels: options, credits and the shops each replace the panel before them,
 * and Escape returns one level at a time. The options toggles drive the audio mixer and are saved
 * for the next launch, and the link buttons each open one address.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void OptionsAndCreditsOpenWithTheirAnimationAndEscapeGoesBackOneLevel()
        {
            using var game = new Game();
            game.Run("click Options", "wait 0.05");
            // At 0.05 s the options panel is still mid-animation, with its scale between 1.01 and
            // 5.99.
            Assert.InRange(Game.Active("PanelOptions").transform.localScale.x, 1.01f, 5.99f);
            game.Run("wait 0.5", "click Credits", "wait 0.5");
            Assert.NotNull(Game.Active("Song0"));
            Assert.Null(Game.Active("CanvasOptions"));
            Assert.Null(Game.Active("CanvasMainMenu"));

            // Escape from credits lands on options, where the Music button is back.
            game.Run("key Escape", "wait 0.5");
            Assert.NotNull(Game.Active("Music"));
            Assert.Null(Game.Active("CanvasCredits"));

            game.Run("key Escape", "wait 0.5");
            Assert.NotNull(Game.Active("Play"));
            Assert.Null(Game.Active("CanvasOptions"));
        }

        [Fact]
        public void ShopAndSkinShopsOpenAndGoBackOneLevel()
        {
            using var game = new Game();
            game.Save.NumGems = 42;
            game.Run("click Shop", "wait 0.5");
            // The shop shows the save's gem count.
            Assert.Contains("CanvasRewardGems  \"42<sprite=1>\"", game.Show());
            Assert.Null(Game.Active("CanvasMainMenu"));

            game.Run("click ColourSkins", "wait 0.5");
            Assert.NotNull(Game.Active("CanvasShopSkins"));
            Assert.Null(Game.Active("CanvasShop"));
            // Escape from a skin shop returns to the shop, which then opens the player skin shop.
            game.Run("key Escape", "wait 0.5", "click PlayerSkins", "wait 0.5");
            Assert.NotNull(Game.Active("CanvasShopPlayerSkins"));
            Assert.Null(Game.Active("CanvasShopSkins"));

            game.Run("key Escape", "wait 0.5");
            Assert.NotNull(Game.Active("ShopBack"));
            Assert.Null(Game.Active("CanvasShopPlayerSkins"));
            game.Run("key Escape", "wait 0.5");
            Assert.NotNull(Game.Active("Play"));
            Assert.Null(Game.Active("CanvasShop"));
        }

        [Fact]
        public void MusicAndSoundOffMuteTheMixerAndStaySavedWithLowGraphicsForTheNextStart()
        {
            using var game = new Game();
            game.Run("click Options", "wait 0.5", "click Music", "wait 0.1");
            // Music off stops the menu music and sets the mixer's music volume to -80, while sound
            // effects stay at 0.
            Assert.Contains("music Menu stopped | mixer MusicVolume -80 SFXVolume 0", game.Show());
            game.Run("click Music", "wait 0.1");
            Assert.Contains("music Menu playing", game.Show());
            // Music and Sound go off and LowGraphics is switched before OptionsBack, so the next
            // launch starts from those choices.
            game.Run("click Music", "click Sound", "click LowGraphics", "click OptionsBack", "wait 0.5");

            using var next = game.Restart();
            next.Run("click Options", "wait 0.5");
            string options = next.Show();
            Assert.Contains("mixer MusicVolume -80 SFXVolume -80", options);
            // Settings that are off hide their tick with alpha 0, while the LowGraphics tick is
            // not hidden.
            Assert.Contains("MusicOn  sprite Tick  alpha 0", options);
            Assert.Contains("SoundOn  sprite Tick  alpha 0", options);
            Assert.DoesNotContain("LowGraphicsOn  sprite Tick  alpha 0", options);

            next.Run("click Music", "click Sound", "click LowGraphics", "wait 0.1");
            string on = next.Show();
            Assert.Contains("music Menu playing", on);
            Assert.Contains("mixer MusicVolume 0 SFXVolume 0", on);
            // Clicking all three again turns music and sound back on and low graphics off.
            Assert.True(next.Save.MusicOn && next.Save.SoundOn);
            Assert.False(next.Save.LowGraphics);
        }

        [Fact]
        public void LinkButtonsOpenTheirAddresses()
        {
            using var game = new Game();
            game.Run("click Options", "wait 0.5", "click Web", "click Facebook", "click Twitter", "click Rate", "click Credits", "wait 0.5");
            // Song0 to Song18 are 19 buttons, which together with the four options links make 23
            // addresses.
            for (int i = 0; i <= 18; i++) game.Run("click Song" + i);

            // The output is split on newlines, and each line is trimmed at the end to drop any
            // carriage return before matching.
            string[] urls = game.Output.Split('\n').Select(l => l.TrimEnd()).Where(l => l.StartsWith("[url] ")).ToArray();
            Assert.Equal(23, urls.Distinct().Count());
            // Addresses come out in click order, so the first five are the four options links and
            // then Song0.
            Assert.Equal("[url] https://www.studio.example", urls[0]);
            Assert.Equal("[url] https://www.facebook.com/examplestudio", urls[1]);
            Assert.Equal("[url] https://twitter.com/examplestudio", urls[2]);
            Assert.StartsWith("[url] https://play.google.com/store/apps/details?id=", urls[3]);
            Assert.Equal("[url] https://soundcloud.com/example-artist/adventures", urls[4]);
        }
    }
}
