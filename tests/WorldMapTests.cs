/*
 * Checks the world selection map reached from Play. The tests cover per-world completion text, the
 * opening and zoom animations sampled mid-way, the locked World3 and its store purchase, the
 * collector shortcut back to the main menu shop, and GameManager's state rules. Level(id) reads
 * the live level assets so a test can set progress before the map builds its text. World3
 * ownership is checked against store receipts and the collector flag.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class WorldMapTests
    {
        /// <summary>The level asset with this ID, as the game holds it.</summary>
        internal static LevelObject Level(string id) => Array.Find(Game.Find<GameManager>().levelObjects, l => l.ID == id);

        /// <summary>The map panel's scale a moment after the map scene has loaded.</summary>
        static float MapScaleAsItOpens(Game game)
        {
            // Fails the test if the map scene does not become active within WaitUntil's limit.
            Assert.True(game.WaitUntil(() => Engine.ActiveScene == "03_WorldSelection", 3));
            // The short wait lets the opening animation start, so the scale is sampled part way
            // through it.
            game.Run("wait 0.05");
            return Game.Active("PanelWorldSelection").transform.localScale.x;
        }

        [Fact]
        public void PlayShowsTheMapWithCompletionPerWorldZoomsIntoAWorldAndGoesBack()
        {
            using var game = new Game();
            game.Save.hasPlayTutorial = true;
            // HEAVEN complete with 2 stars and EARTH at 0.99 with 1 star give World1 1/6 complete
            // and 3/12 stars. Only a full percentage counts as complete, while stars still add up:
            // 2 plus 1 makes 3.
            Level("HEAVEN").Percentaje = 1;
            Level("HEAVEN").MaxStars = 2;
            Level("EARTH").Percentaje = 0.99f;
            Level("EARTH").MaxStars = 1;
            game.Run("click Play");
            // Sampled mid-animation, the scale lies between 0.01 and 0.99, so the map grows in
            // from small when opened from the menu.
            Assert.InRange(MapScaleAsItOpens(game), 0.01f, 0.99f);
            game.Run("wait 0.5");
            string map = game.Show();
            Assert.Contains("DetailsWorld1  \"1/6<sprite=0>3/12<sprite=2>\"", map);
            Assert.Contains("DetailsWorld2  \"0/6<sprite=0>0/12<sprite=2>\"", map);
            // World3 shows a locked sprite, its price and the collector offer, and has no
            // completion details.
            Assert.Contains("World3  sprite World3Locked  [button]", map);
            Assert.Contains("World3Price  \"$2.99\"", map);
            Assert.Contains("CollectorInfo  \"Get the new world and much more with the collector pack for $6.99\"", map);
            Assert.Null(Game.Active("DetailsWorld3"));

            game.Run("click World2", "wait 0.35");
            // 0.35 seconds into the zoom, the map is scaled between 2 and 9.9 and the background
            // is partly transparent. The world scene is only active after a further 0.5 seconds.
            Assert.InRange(Game.Active("WorldMap").transform.localScale.x, 2f, 9.9f);
            Assert.InRange(Game.Active("WorldBackground").GetComponent<UnityEngine.UI.Image>().color.a, 0.1f, 0.99f);
            game.Run("wait 0.5");
            Assert.Equal("20_World2", Engine.ActiveScene);

            game.Run("wait 0.5", "click LevelsBack");
            // Coming back from a world, the map opens above scale 1, zooming out instead of
            // growing in.
            Assert.True(MapScaleAsItOpens(game) > 1.01f);
            game.Run("wait 0.5", "click WorldsBack", "wait 0.5");
            Assert.Equal("01_MainMenu", Engine.ActiveScene);
            Assert.NotNull(Game.Active("Play"));
        }

        [Fact]
        public void LockedWorld3IsBoughtThroughTheStoreAndThenOpens()
        {
            using var game = new Game();
            game.Save.hasPlayTutorial = true;
            // Unpaid, the purchase is declined and the buy panel stays open with its price.
            game.Run("click Play", "wait 1", "click World3", "wait 0.5", "click BuyWorld3", "wait 0.2");
            Assert.Contains("[store] purchase of world3 declined: not paid", game.Output);
            Assert.Contains("BuyWorld3Price  \"$2.99\"", game.Show());
            game.Run("click CloseBuyWorld", "wait 0.5");
            Assert.Null(Game.Active("PanelBuyWorld"));
            Assert.NotNull(Game.Active("World3Lock"));
            Assert.False(game.Save.World3Bought);

            // Once paid, the purchase sets World3Bought and commits the saved game. It closes the
            // panel and removes the lock and the Collector shortcut.
            TestPayments.Pay("world3");
            int mark = game.Output.Length;
            game.Run("click World3", "wait 0.5", "click BuyWorld3", "wait 0.2");
            Assert.True(game.Save.World3Bought);
            Assert.Contains("[playgames] committed saved game", game.OutputSince(mark));
            Assert.Null(Game.Active("PanelBuyWorld"));
            Assert.Null(Game.Active("World3Lock"));
            Assert.Null(Game.Active("Collector"));
            Assert.Contains("World3  sprite World3  [button]", game.Show());

            game.Run("click World3", "wait 1");
            Assert.Equal("30_World3", Engine.ActiveScene);
        }

        [Fact]
        public void World3FollowsTheStoreReceiptUnlessTheCollectorPackageGrantsIt()
        {
            using (var owner = new Game(toMenu: false))
            {
                // A receipt paid before the store starts sets World3Bought by the time the map has
                // opened.
                TestPayments.Pay("world3");
                owner.Save.hasPlayTutorial = true;
                owner.Run("wait 3", "click Play", "wait 1");
                Assert.True(owner.Save.World3Bought);
                Assert.Null(Game.Active("World3Lock"));
            }

            using var game = new Game();
            game.Save.hasPlayTutorial = true;
            // Without a receipt, a World3Bought flag set directly is cleared when the map opens,
            // so the flag follows the store.
            game.Save.World3Bought = true;
            game.Run("click Play", "wait 1");
            Assert.False(game.Save.World3Bought);
            Assert.NotNull(Game.Active("World3Lock"));

            // collectorBought grants World3 with no receipt, and the world then opens with all its
            // levels available.
            game.Save.collectorBought = true;
            game.Run("click WorldsBack", "wait 1", "click Play", "wait 1");
            Assert.True(game.Save.World3Bought);
            game.Run("click World3", "wait 1");
            Assert.Equal("30_World3", Engine.ActiveScene);
            // Levels 1 to 6 must each show the open sprite as a button.
            for (int n = 1; n <= 6; n++) Assert.Contains("Level" + n + "  sprite LevelOpen  [button]", game.Show());
        }

        [Fact]
        public void CollectorShortcutOpensTheCollectorOfferInTheMainMenuShop()
        {
            using var game = new Game();
            game.Save.hasPlayTutorial = true;
            // Collector on the map returns to 01_MainMenu with the collector offer shown and
            // GameManager in MainMenu.
            game.Run("click Play", "wait 1", "click Collector", "wait 1");
            Assert.Equal("01_MainMenu", Engine.ActiveScene);
            Assert.NotNull(Game.Active("BuyCollector"));
            Assert.Equal(State.MainMenu, Game.Find<GameManager>().GetState());
        }

        [Fact]
        public void GameManagerRefusesScreenChangesFromStatesItDoesNotAllow()
        {
            using var game = new Game();
            GameManager manager = Game.Find<GameManager>();
            int menuCalls = 0;
            // The callback counts how often the main menu handlers run.
            manager.AddOnMainMenuFunction(() => menuCalls++);
            manager.InvokeOnMainMenu();
            // From MainMenu, asking for MainMenu again or for EndGame changes nothing and runs no
            // handler.
            manager.InvokeOnEndGame();
            Assert.Equal(State.MainMenu, manager.GetState());
            Assert.Equal(0, menuCalls);

            game.Save.hasPlayTutorial = true;
            game.Run("click Play", "wait 1");
            // From WorldSelector, Tutorial and Game are refused, and the previous state remains
            // MainMenu.
            manager.InvokeOnTutorial();
            manager.InvokeOnGame();
            Assert.Equal(State.WorldSelector, manager.GetState());
            Assert.Equal(State.MainMenu, manager.GetPreviousState());
        }
    }
}
