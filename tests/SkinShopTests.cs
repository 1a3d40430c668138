/*
 * Checks the two skin shops. Colour skins are browsed one at a time with NextSkin and
 * PreviousSkin, previewed through SkinManager's static colours, bought with gems through a buy
 * dialog, and equipped. Player skins are listed three per page, with a Buy or Select button per
 * slot. Results are checked in game.Save, in PlayerPrefs and after a Restart.
 */
using Xunit;

namespace Tests
{
    public class SkinShopTests
    {
        /// <summary>
        /// The catalogue entry is looked up on each call, so it comes from whichever SkinManager
        /// exists in the current session, including after a Restart.
        /// </summary>
        static SkinItem Skin(int i) => Game.Find<SkinManager>().skinData.skinItems[i];

        [Fact]
        public void BuyingAColourSkinWithGemsEquipsItSavesItAndSurvivesARestart()
        {
            using var game = new Game();
            game.Save.NumGems = 350;
            game.Run("click Shop", "wait 1", "click ColourSkins", "wait 1", "click NextSkin");
            Assert.Contains("SkinName  \"Ocean\"", game.Show());
            // Browsing applies the skin's colours to SkinManager before any purchase.
            Assert.Equal(Skin(1).colorA, SkinManager.colorA);

            game.Run("click BuySkin", "wait 0.5");
            // Ocean costs 300, so the 350 gems set above leave 50 after buying it.
            Assert.Contains("BuyCost  \"300\"", game.Show());
            game.Run("click Buy", "wait 0.6");
            Assert.Equal(50, game.Save.NumGems);
            Assert.True(game.Save.skinIdUnlocked[1]);
            Assert.Equal(1, game.Save.equipedSkin);
            // After the purchase, the gem display shows the remaining balance and the skin shows
            // as selected.
            Assert.Contains("CanvasRewardGems  \"50<sprite=1>\"", game.Show());
            Assert.Contains("SkinSelected  \"Selected\"", game.Show());

            // Clearing colorB first means the equality below can only hold if the restart applies
            // the saved skin again.
            SkinManager.colorB = default; // statics outlive a session here, not a launch
            using var again = game.Restart();
            Assert.Equal(1, again.Save.equipedSkin);
            Assert.Equal(50, again.Save.NumGems);
            Assert.Equal(Skin(1).colorB, SkinManager.colorB);
            // The material colour is checked too, so the restart must push the skin onto the
            // material, not only into the static field.
            Assert.Equal(Skin(1).colorB, Game.Find<SkinManager>().matColorB.color);
        }

        [Fact]
        public void TooFewGemsBuyNothingAndClosingTheDialogLeavesTheSkinLocked()
        {
            using var game = new Game();
            // 299 is one gem below Ocean's cost of 300.
            game.Save.NumGems = 299;
            game.Run("click Shop", "wait 1", "click ColourSkins", "wait 1", "click NextSkin", "click BuySkin", "wait 0.5", "click Buy", "wait 0.6");
            Assert.Equal(299, game.Save.NumGems);
            Assert.False(game.Save.skinIdUnlocked[1]);
            // A failed purchase leaves the dialog open and the gems and lock untouched.
            Assert.NotNull(Game.Active("BuyDialog"));

            game.Run("click CloseBuy", "wait 0.6");
            Assert.Null(Game.Active("BuyDialog"));
            Assert.False(game.Save.skinIdUnlocked[1]);
            // After closing, the default skin 0 is still equipped even though Ocean was being
            // previewed.
            Assert.Equal(0, game.Save.equipedSkin);
        }

        [Fact]
        public void BrowsingWrapsAroundAndBackRestoresTheEquippedSkinOrSavesTheSelectedOne()
        {
            using var game = new Game();
            game.Save.skinIdUnlocked[5] = true;
            // PreviousSkin from the first skin wraps to Neon, and NextSkin from there wraps back
            // to Classic.
            game.Run("click Shop", "wait 1", "click ColourSkins", "wait 1", "click PreviousSkin");
            Assert.Contains("SkinName  \"Neon\"", game.Show());
            game.Run("click NextSkin");
            Assert.Contains("SkinName  \"Classic\"", game.Show());

            // A preview is undone by Back.
            game.Run("click NextSkin", "click SkinsBack", "wait 1");
            Assert.Equal(Skin(0).colorA, SkinManager.colorA);
            Assert.Equal(0, game.Save.equipedSkin);

            // An owned skin selected is kept by Back.
            game.Run("click ColourSkins", "wait 1", "click PreviousSkin", "click SelectSkin", "click SkinsBack", "wait 1");
            Assert.Equal(5, game.Save.equipedSkin);
            Assert.Equal(Skin(5).colorA, SkinManager.colorA);
        }

        [Fact]
        public void PlayerSkinsShowThreeAPageAndCanBeBoughtWithGemsAndSelected()
        {
            using var game = new Game();
            // 400 gems exactly pay for the second player skin, leaving 0 after the purchase below.
            game.Save.NumGems = 400;
            game.Run("click Shop", "wait 1", "click PlayerSkins", "wait 1");
            string page = game.Show();
            Assert.Contains("PlayerSkinName3  \"Robot\"", page);
            Assert.Contains("PlayerSkinSelected1", page);
            // The first page has no previous button. The second page has neither a next button nor
            // a third slot, so five player skins fill three slots, then two.
            Assert.DoesNotContain("PreviousPage", page);

            game.Run("click NextPage");
            page = game.Show();
            Assert.Contains("PlayerSkinName1  \"Ghost\"", page);
            Assert.DoesNotContain("PlayerSkin3", page);
            Assert.DoesNotContain("NextPage", page);

            game.Run("click PreviousPage", "click BuyPlayerSkin2", "wait 0.5", "click Buy", "wait 0.6");
            Assert.Equal(0, game.Save.NumGems);
            // Buying slot 2 unlocks player skin index 1 and equips it. Index 0 was already
            // unlocked and the rest stay locked.
            Assert.Equal(new[] { true, true, false, false, false }, game.Save.playerSkinIdUnlocked);
            Assert.Equal(1, game.Save.equippedPlayerSkin);
            Assert.Contains("PlayerSkinSelected2", game.Show());

            game.Run("click SelectPlayerSkin1");
            Assert.Equal(0, game.Save.equippedPlayerSkin);
            // Selecting a skin writes the save to PlayerPrefs under saveGameplayer-1 without a
            // separate save step.
            Assert.Contains("\"equippedPlayerSkin\": 0", UnityEngine.PlayerPrefs.GetString("saveGameplayer-1"));
        }

        [Fact]
        public void TheUnlockListGrowsWithTheCatalogueUnlockedForCollectors()
        {
            using var game = new Game();
            game.Save.collectorBought = true;
            game.Run("click Shop", "wait 1", "click PlayerSkins", "wait 1", "click NextPage");
            // With collectorBought set, opening player skins sizes the unlock list to the
            // five-entry catalogue and sets every entry true, so slots show Select and never Buy.
            Assert.Equal(5, game.Save.playerSkinIdUnlocked.Length);
            Assert.All(game.Save.playerSkinIdUnlocked, Assert.True);
            Assert.Contains("SelectPlayerSkin2", game.Show());
            Assert.DoesNotContain("BuyPlayerSkin", game.Show());
        }
    }
}
