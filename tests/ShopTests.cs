/*
 * Checks the in-app store screen against the TestPayments stub. A product only takes effect when
 * TestPayments.Pay has marked it paid before the purchase. Otherwise the store logs a declined
 * purchase and the save is left unchanged. The tests cover displayed prices, the gem pack's grant
 * and count-up, package contents, restore, and receipts found at start-up. Results are read from
 * game.Save and from the Show() dump, where Acquired objects take the place of prices.
 */
using System.Linq;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class ShopTests
    {
        [Fact]
        public void ShopShowsStorePricesAndAnUnpaidPurchaseChangesNothing()
        {
            using var game = new Game();
            game.Run("click Shop", "wait 1");
            string shop = game.Show();
            Assert.Contains("ShardsPrice  \"$1.99\"", shop);
            Assert.Contains("ExplorerButtonPrice  \"$3.99\"", shop);
            Assert.Contains("CollectorButtonPrice  \"$6.99\"", shop);

            // No Pay call comes before these purchases, so each is expected to be declined. NoAds
            // is opened and bought too, though only two declines are asserted by name.
            game.Run("click BuyShards", "click NoAds", "wait 0.5", "click BuyNoAds", "click Collector", "wait 0.5", "click BuyCollector", "wait 0.2");
            Assert.Contains("[store] purchase of shardspack declined: not paid", game.Output);
            Assert.Contains("[store] purchase of collector_package declined: not paid", game.Output);
            // Declined purchases must leave gems at 0 and every ownership flag false, and the
            // collector buy button stays available.
            Assert.Equal(0, game.Save.NumGems);
            Assert.False(game.Save.NoAdsBought || game.Save.collectorBought);
            Assert.Contains("BuyCollector  [button]", game.Show());
        }

        [Fact]
        public void APaidGemPackAddsGemsWithACountUpAndRemovesAds()
        {
            using var game = new Game();
            game.Run("click Shop", "wait 1");
            TestPayments.Pay("shardspack");
            game.Run("click BuyShards", "wait 0.1");
            // The pack gives 15000 gems and also sets NoAdsBought, so buying it removes ads as
            // well.
            Assert.Equal(15000, game.Save.NumGems);
            Assert.True(game.Save.NoAdsBought);
            // Right after the purchase the shown amount still reads 0. After 1.7 seconds it must
            // read 15000, so the count-up finishes within that wait.
            Assert.Equal("0<sprite=1>", Game.Active("ShopGiftGems").GetComponent<TMPro.TextMeshProUGUI>().text);
            game.Run("wait 1.7");
            Assert.Contains("ShopGiftGems  \"15000<sprite=1>\"", game.Show());
            Assert.Contains("NoAdsAcquired", game.Show());
            Assert.DoesNotContain("NoAdsButtonPrice", game.Show());
        }

        [Fact]
        public void PaidPackagesGiveTheirGoodsAndShowAsOwned()
        {
            using var game = new Game();
            game.Run("click Shop", "wait 1", "click Explorer", "wait 0.5");
            TestPayments.Pay("explorer_package");
            game.Run("click BuyExplorer", "wait 0.1");
            // Explorer also sets NoAdsBought but leaves collectorBought false.
            Assert.True(game.Save.explorerBought && game.Save.NoAdsBought);
            Assert.False(game.Save.collectorBought);
            Assert.Contains("ExplorerAcquired", game.Show());

            TestPayments.Pay("collector_package");
            game.Run("click Collector", "wait 0.5", "click BuyCollector", "wait 0.1");
            // Collector unlocks World3 and every colour and player skin, and sets levelsBuyed to
            // the level count minus 3. With 21 levels, for example, that would be 18.
            Assert.True(game.Save.collectorBought && game.Save.World3Bought);
            Assert.All(game.Save.skinIdUnlocked, Assert.True);
            Assert.All(game.Save.playerSkinIdUnlocked, Assert.True);
            Assert.Equal(game.Save.levels.Length - 3, game.Save.levelsBuyed);
            string shop = game.Show();
            Assert.Contains("CollectorAcquired", shop);
            // Once the collector package is owned, its panel and price are gone from the shop.
            Assert.DoesNotContain("CollectorPanel", shop);
            Assert.DoesNotContain("CollectorButtonPrice", shop);
        }

        [Fact]
        public void RestoreGivesBackOnlyPaidProducts()
        {
            using var game = new Game();
            TestPayments.Pay("explorer_package");
            TestPayments.Pay("shardspack");
            // Restore is expected to give back the explorer package only. The paid gem pack is not
            // granted again, so NumGems stays 0, and no no_ads purchase is logged as paid.
            game.Run("click Shop", "wait 1", "click Restore", "wait 0.1");
            Assert.True(game.Save.explorerBought);
            Assert.False(game.Save.collectorBought);
            Assert.Equal(0, game.Save.NumGems);
            Assert.DoesNotContain("purchase of no_ads paid", game.Output);
        }

        [Fact]
        public void OwnedReceiptsSetTheFlagsWhenTheShopOpens()
        {
            // With toMenu false, the receipt is paid before the wait lets the store start, and the
            // product listing then reports collector_package as owned.
            using var game = new Game(toMenu: false);
            TestPayments.Pay("collector_package");
            game.Run("wait 3");
            Assert.Contains("collector_package $6.99 (owned)", game.Output);
            game.Run("click Shop", "wait 1");
            // Opening the shop applies the owned receipt. Owning the collector package also sets
            // the explorer and no-ads flags, and all three show as acquired.
            Assert.True(game.Save.collectorBought && game.Save.explorerBought && game.Save.NoAdsBought);
            string shop = game.Show();
            Assert.Contains("CollectorAcquired", shop);
            Assert.Contains("ExplorerAcquired", shop);
            Assert.Contains("NoAdsAcquired", shop);
        }
    }
}
