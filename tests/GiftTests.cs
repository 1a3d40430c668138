/*
 * Checks the two timed gem gifts: the menu Gift and the shop's FreeGems. The first claim plays a
 * rewarded video and adds 250 gems, the second adds 100, and each then shows an eight-hour
 * countdown. A claim stays locked after a restart through the save. A failed video load makes the
 * menu gift pay nothing, but with NoAdsBought set both gifts pay without any video.
 */
using GoogleMobileAds.Api;
using Xunit;

namespace Tests
{
    public class GiftTests
    {
        [Fact]
        public void BothGiftsGiveGemsAfterARewardedVideoWithACountUpThenCountDownEightHours()
        {
            using var game = new Game();
            game.Run("click Gift", "wait 0.1");
            // 0.1 s is enough for the video to finish and pay out, and the gift's gem readout then
            // starts counting up from 0.
            Assert.Contains("[ads] rewarded video YOUR_REWARDED_VIDEO_ID watched to the end, reward given", game.Output);
            Assert.Equal(250, game.Save.NumGems);
            Assert.Contains("GiftGems  \"0<sprite=1>\"", game.Show());
            // After 1.7 s more the count-up has given way to the timer, which has ticked a few
            // seconds below eight hours.
            game.Run("wait 1.7");
            string menu = game.Show();
            Assert.Contains("GiftTime  \"07:59:5", menu);
            Assert.Contains("GiftMask  sprite Mask  fill 1.00", menu);
            Assert.DoesNotContain("GiftGems  ", menu);

            game.Run("click Shop", "wait 1", "click FreeGems", "wait 1.7");
            Assert.Equal(350, game.Save.NumGems);
            string shop = game.Show();
            Assert.Contains("FreeGemsGems  \"350<sprite=1>\"", shop);
            Assert.Contains("FreeGemsTime  \"07:59H\"", shop);
            Assert.Contains("FreeGemsTitle  \"Free gems\" alpha 0.5", shop);
        }

        [Fact]
        public void AClaimedGiftStaysLockedAcrossARestart()
        {
            using var game = new Game();
            game.Run("click Gift", "wait 0.5", "click Shop", "wait 1", "click FreeGems", "wait 0.5");
            using var again = game.Restart();
            again.Run("click Gift", "wait 0.5");
            Assert.Contains("GiftTime  \"07:59:", again.Show());
            again.Run("click Shop", "wait 1", "click FreeGems", "wait 0.5");
            Assert.Contains("FreeGemsTime  \"07:59H\"", again.Show());
            Assert.Equal(350, again.Save.NumGems);
            // The game made by Restart has its own fresh Output, so this checks that neither click
            // after the second launch played a video.
            Assert.DoesNotContain("rewarded video YOUR_REWARDED_VIDEO_ID shown", again.Output);
        }

        [Fact]
        public void NoVideoLoadedGivesNothingAndNoAdsOwnersSkipTheVideo()
        {
            using var game = new Game(toMenu: false);
            MobileAds.TestLoadFailure = true;
            game.Run("wait 3", "click Gift", "wait 0.5");
            Assert.Equal(0, game.Save.NumGems);
            Assert.Contains("GiftTime  \"\"", game.Show());

            game.Save.NoAdsBought = true;
            int mark = game.Output.Length;
            game.Run("click Gift", "wait 0.5", "click Shop", "wait 1", "click FreeGems", "wait 0.5");
            Assert.Equal(350, game.Save.NumGems);
            Assert.DoesNotContain("[ads] rewarded video", game.OutputSince(mark));
        }
    }
}
