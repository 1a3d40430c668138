/*
 * Drives the level lists of worlds 1 and 2: which levels show as open, buyable or locked, the info
 * panel and its completion display, buying a level with gems, the unlock chain and the one-time
 * rate prompt. Level, imported statically from WorldMapTests, reads a level's unlocked state and
 * records by name. The save's fields are changed directly before a list is opened, so the list
 * shows them.
 */
using UnityEngine;
using Xunit;
using static Tests.WorldMapTests;

namespace Tests
{
    public class LevelListTests
    {
        /// <summary>
        /// Reads the sprite name of an active object's Image; a missing or inactive object makes
        /// Active return null, and the call then fails with a NullReferenceException.
        /// </summary>
        static string Sprite(string name) => Game.Active(name).GetComponent<UnityEngine.UI.Image>().sprite.name;

        /// <summary>
        /// Returns a game already on the chosen world's level list, with the tutorial marked done
        /// and the gem count replaced; the caller disposes it.
        /// </summary>
        static Game ToWorld(int world, int gems = 0)
        {
            var game = new Game();
            game.Save.hasPlayTutorial = true;
            game.Save.NumGems = gems;
            return game.Run("click Play", "wait 1", "click World" + world, "wait 1.5");
        }

        [Fact]
        public void WorldOneListsItsLevelsAndOpensAnOpenLevelFromItsInfoPanel()
        {
            using var game = ToWorld(1);
            string list = game.Show();
            // A fresh save leaves level 1 open, level 2 for sale without its number, and level 3
            // locked.
            Assert.Contains("Level1  sprite LevelOpen  [button]", list);
            Assert.Contains("LevelNumber1  \"1\"", list);
            Assert.Contains("Level2  sprite LevelBuy  [button]", list);
            Assert.DoesNotContain("LevelNumber2", list);
            Assert.Contains("Level3  [button, not interactable]", list);
            Assert.Contains("LevelScrollbar  slider 1.00", list);
            // The scrollbar follows the ScrollRect, so setting the list's position straight to
            // 0.25 must show in the next Show.
            Game.Active("LevelList").GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = 0.25f;
            Assert.Contains("LevelScrollbar  slider 0.25", game.Show());

            game.Run("click Level1", "wait 0.5");
            string info = game.Show();
            Assert.Contains("LevelName  \"Heaven\"", info);
            Assert.Contains("LevelNumber  \"Level 1\"", info);
            Assert.Contains("LevelStars  \"0/2\"", info);
            Assert.Contains("LevelPercent  \"0%\"", info);
            game.Run("click CloseLevelInfo", "wait 0.5");
            Assert.Null(Game.Active("CanvasLevelInfo"));

            game.Run("click Level1", "wait 0.5", "click PlayLevel", "wait 0.5");
            Assert.Equal("11_Heaven", Engine.ActiveScene);
        }

        [Fact]
        public void BuyingALevelNeedsItsCostInGemsOnceThenUnlocksItAndSaves()
        {
            using var game = ToWorld(1, gems: 299);
            // Clicking Level2 opens the buy dialog and Buy confirms it; with 299 gems, one short
            // of the cost, nothing changes.
            game.Run("click Level2", "wait 0.5", "click Buy", "wait 0.5");
            Assert.Contains("BuyName  \"EARTH\"", game.Show());
            Assert.False(Level("EARTH").unlocked);
            Assert.Equal(299, game.Save.NumGems);

            game.Save.NumGems = 600;
            int mark = game.Output.Length;
            // The two Buy clicks in one step must buy only once: 600 less the 300 cost leaves 300
            // and a levelsBuyed of 1, and LIMBO stays locked.
            game.Run("click CloseBuy", "wait 0.5", "click Level2", "wait 0.5", "click Buy", "click Buy", "wait 0.5");
            Assert.True(Level("EARTH").unlocked);
            Assert.False(Level("LIMBO").unlocked);
            Assert.Equal(300, game.Save.NumGems);
            Assert.Equal(1, game.Save.levelsBuyed);
            Assert.True(game.Save.levels[2].unlocked);
            Assert.Contains("[playgames] committed saved game", game.OutputSince(mark));
            string list = game.Show();
            Assert.Contains("Gems  \"300<sprite=1>\"", list);
            Assert.Contains("Level2  sprite LevelOpen  [button]", list);
            Assert.Contains("Level3  sprite LevelBuy  [button]", list);
            Assert.Null(Game.Active("BuyDialog"));

            // With exactly 300 gems left the next level can still be bought, which brings the
            // count to 0.
            game.Run("click Level3", "wait 0.5", "click Buy", "wait 0.5");
            Assert.True(Level("LIMBO").unlocked);
            Assert.Equal(0, game.Save.NumGems);
        }

        [Fact]
        public void LevelButtonsAndInfoShowCompletionStarsAndPercent()
        {
            using var game = new Game();
            LevelObject heaven = Level("HEAVEN"), earth = Level("EARTH");
            heaven.Percentaje = 1;
            heaven.MaxStars = 2;
            earth.unlocked = true;
            // 0.456 rounds to 46% in the text and to 0.46 on the slider, and one star of two
            // leaves the second star and the joint off.
            earth.Percentaje = 0.456f;
            earth.MaxStars = 1;
            game.Save.hasPlayTutorial = true;
            game.Run("click Play", "wait 1", "click World1", "wait 1.5");
            string list = game.Show();
            Assert.Contains("LevelSlot1  sprite LevelCompleted", list);
            Assert.Equal("Joint Star", Sprite("Joint1") + " " + Sprite("Star1b"));
            Assert.Equal("LevelSlot JointOff Star StarOff", Sprite("LevelSlot2") + " " + Sprite("Joint2") + " " + Sprite("Star2a") + " " + Sprite("Star2b"));

            game.Run("click Level1", "wait 0.5");
            string info = game.Show();
            Assert.Contains("LevelStars  \"2/2\"", info);
            Assert.Contains("LevelPercent  \"100%\"", info);
            Assert.Equal("BarCompleted Star Star", Sprite("LevelBar") + " " + Sprite("LevelStar1") + " " + Sprite("LevelStar2"));

            game.Run("click CloseLevelInfo", "wait 0.5", "click Level2", "wait 0.5");
            info = game.Show();
            Assert.Contains("LevelName  \"Earth\"", info);
            Assert.Contains("LevelStars  \"1/2\"", info);
            Assert.Contains("LevelPercent  \"46%\"", info);
            Assert.Contains("LevelProgress  slider 0.46", info);
            Assert.Equal("Bar Star StarOff", Sprite("LevelBar") + " " + Sprite("LevelStar1") + " " + Sprite("LevelStar2"));
        }

        [Fact]
        public void UnlockPassesDownTheChainOneLevelPerCallAndOnlyTheNextLockedLevelIsBuyable()
        {
            using var game = new Game();
            // Each Unlock call moves one step along the chain from HEAVEN, so five calls reach
            // ABYSS but not HAMLET.
            for (int i = 0; i < 5; i++) Level("HEAVEN").Unlock();
            Assert.True(Level("ABYSS").unlocked);
            Assert.False(Level("HAMLET").unlocked);

            game.Save.hasPlayTutorial = true;
            // Level2 of world 2 is locked rather than buyable, so the click is refused and logged,
            // and no buy dialog opens.
            game.Run("click Play", "wait 1", "click World2", "wait 1.5", "click Level2");
            string list = game.Show();
            Assert.Contains("Level1  sprite LevelBuy  [button]", list);
            Assert.Contains("Level2  [button, not interactable]", list);
            Assert.Contains("button Level2 is not interactable", game.Output);
            Assert.Null(Game.Active("BuyDialog"));
        }

        [Fact]
        public void RateUsPromptAppearsOnceThreeLevelsAreUnlockedAndNeverAgain()
        {
            using var game = new Game();
            game.Save.levels[0].Percentaje = 1;
            game.Save.levels[1].Percentaje = 1;
            // Two completed levels and one bought level do not yet bring up the rate prompt.
            game.Save.levelsBuyed = 1;
            game.Save.hasPlayTutorial = true;
            game.Run("click Play", "wait 1", "click World1", "wait 1.5");
            Assert.Null(Game.Active("CanvasRateUs"));

            // Raising the bought count to 2 makes the prompt show on the next visit to the list
            // and sets shownRateUs.
            game.Save.levelsBuyed = 2;
            game.Run("click LevelsBack", "wait 1", "click World1", "wait 1.5");
            Assert.NotNull(Game.Active("CanvasRateUs"));
            Assert.True(game.Save.shownRateUs);
            game.Run("click RateUs");
            Assert.Contains("[url] https://play.google.com/store/apps/details?id=", game.Output);
            Assert.Null(Game.Active("CanvasRateUs"));

            // With shownRateUs set, the following visit shows no prompt.
            game.Run("click LevelsBack", "wait 1", "click World1", "wait 1.5");
            Assert.Null(Game.Active("CanvasRateUs"));
        }
    }
}
