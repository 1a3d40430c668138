/*
 * Plays HEAVEN, the first level of world 1, through the host and checks the run itself. This
 * covers camera and parallax, pickups, deaths and respawns, progress and the record crown, and
 * checkpoint uses bought with gems, an ad or for free. It also covers pausing, the end panel,
 * interstitials after long play, the tutorial, counted achievements and low graphics. PlayHeaven
 * gets a game into the level after a callback has changed the save, and RunHeaven feeds the inputs
 * that reach the end.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelTests
    {
        /// <summary>Opens HEAVEN from the level list of world 1, the tutorial already played.</summary>
        internal static Game PlayHeaven(Action<SaveData> save = null, bool signInFails = false)
        {
            var game = new Game(signInFails: signInFails);
            game.Save.hasPlayTutorial = true;
            // The callback runs on the loaded save before the level opens, so the values it sets
            // are the ones the level starts with.
            save?.Invoke(game.Save);
            return game.Run("click Play", "wait 1", "click World1", "wait 1.5", "click Level1", "wait 0.5", "click PlayLevel", "wait 0.1");
        }

        /// <summary>Runs HEAVEN to its end: colour B by a tap on the left half, a jump, colour A by P, a jump for the high star.</summary>
        internal static void RunHeaven(Game game)
        {
            // Each input waits until the player's x passes its mark; a tap at 0.25 of the width is
            // on the left half, which gives colour B.
            game.RunTo(13).Run("touch 0.25 0.5");
            game.RunTo(22.5f).Run("key Space");
            game.RunTo(34).Run("key P");
            game.RunTo(45).Run("key Space");
            Assert.True(game.WaitUntil(() => Game.Find<GamePlayManager>().GetIsLevelCompleted(), 10));
        }

        static GamePlayManager Play => Game.Find<GamePlayManager>();

        [Fact]
        public void RunningALevelToItsEndPicksUpEverythingUnlocksTheNextLevelAndReportsTheScore()
        {
            using Game game = PlayHeaven();
            Assert.Contains("music Level playing", game.Show());
            game.RunTo(5);
            // The camera tracks the player exactly 5 units ahead on x.
            Assert.Equal(Game.Player.transform.position.x + 5, Camera.main.transform.position.x);
            // A negative local x shows that the near background has scrolled against the run.
            Assert.True(Game.Active("BackgroundNear").transform.localPosition.x < 0);
            RunHeaven(game);
            Assert.True(Game.Active("Fireworks").GetComponent<ParticleSystem>().isPlaying);
            // Starting from a fresh save, the run ends with 5 gems picked up.
            Assert.Equal(5, game.Save.NumGems);
            Assert.True(Game.Find<GameManager>().levelObjects[2].unlocked);
            Assert.Contains("score 3000 reported to YOUR_LEADERBOARD_ID", game.Output);
            Assert.Contains("achievement ACHIEVEMENT_ID_HEAVEN_PRO unlocked", game.Output);

            // 5.1 s after completion the end panel is up and shows both stars.
            game.Run("wait 5.1");
            string end = game.Show();
            Assert.Contains("state EndGame", end);
            Assert.Contains("EndStars  \"2/2\"", end);
            Assert.Equal(0, Engine.ErrorCount);
        }

        [Fact]
        public void ThePlayerDiesAtAWallOfTheOtherColourOrWhenStuckAndRespawnsWithTheAttemptCountUp()
        {
            using Game game = PlayHeaven();
            game.RunTo(1);
            // A bare wall with a BoxCollider2D in the player's path stops the player between x 6
            // and 7 and ends the attempt.
            GameObject wall = new GameObject("Wall");
            wall.transform.position = new Vector3(7, 0.5f, 0);
            wall.AddComponent<BoxCollider2D>();
            Assert.True(game.WaitUntil(() => !Game.Player.IsPlaying(), 2));
            Assert.InRange(Game.Player.transform.position.x, 6, 7);
            // With the wall gone the respawned run gets past it, and the attempt counter reads 2.
            UnityEngine.Object.Destroy(wall);
            game.RunTo(2);
            Assert.Equal("2", Play.currentLevel.textAttempsNum.text);

            // Past checkpoint 1 in colour A, the B wall kills.
            game.RunTo(14.5f);
            Assert.True(game.WaitUntil(() => !Game.Player.IsPlaying(), 1));
            Assert.InRange(Game.Player.transform.position.x, 14.9f, 15.5f);
        }

        [Fact]
        public void InvertedControlsSwapTheHalvesOfTheScreen()
        {
            using Game game = PlayHeaven(s => s.InvertControls = true);
            // With inverted controls, a tap on the right half gives colour B, which otherwise
            // needs the left half.
            game.RunTo(2).Run("touch 0.75 0.5", "wait 0.1");
            Assert.Equal(ColorType.B, Game.Player.colorType);
        }

        [Fact]
        public void ProgressIsTheShareOfTheRunAndPassingTheBestRecordShowsTheCrown()
        {
            using Game game = PlayHeaven(s => Game.Find<GameManager>().levelObjects[1].Percentaje = 0.2f);
            game.RunTo(11);
            // GetPercentaje is a fraction of the run; at x 11 it lies between 9.5/60 and 11/60.
            Assert.InRange(Play.currentLevel.GetPercentaje(), 9.5f / 60, 11f / 60);
            Assert.Null(Game.Active("Crown"));
            // The stored best is 0.2, which on the same x/60 scale is x 12, so the crown is absent
            // at 11 and shown by 13.5.
            game.RunTo(13.5f);
            Assert.NotNull(Game.Active("Crown"));
        }

        [Fact]
        public void ADeathAfterACheckpointOffersUsesThatRestartThereAndCountDown()
        {
            using Game game = PlayHeaven(s => s.NumGems = 350);
            game.RunTo(12);
            // Reaching checkpoint 1 raises its flag to y 2, and a death after it opens the
            // checkpoint window.
            Assert.Equal(2f, Game.Active("Flag1").transform.localPosition.y);
            Assert.True(game.WaitUntil(() => Game.Active("CanvasCheckpoint") != null, 5));

            int gems = game.Save.NumGems;
            game.Run("click BuyUses", "wait 0.1");
            // Uses cost 300 gems, and the player is put back at the checkpoint's x of 10 with 15
            // uses and the music about 1.1 s in.
            Assert.Equal(gems - 300, game.Save.NumGems);
            Assert.Equal(10, Game.Player.transform.position.x);
            Assert.Equal("15", Game.Active("UsesLeft1").GetComponent<TMPro.TextMeshPro>().text);
            Assert.InRange(Game.Find<AudioManager>().GetMusicTime(), 1.0f, 1.2f);

            game.RunTo(10.5f);
            // A second death there respawns at x 10 straight away, spends one use and opens no
            // window.
            Assert.True(game.WaitUntil(() => Game.Player.transform.position.x == 10 && !Game.Player.IsPlaying(), 5));
            Assert.Equal("14", Game.Active("UsesLeft1").GetComponent<TMPro.TextMeshPro>().text);
            Assert.Null(Game.Active("CanvasCheckpoint"));
        }

        [Fact]
        public void TheCheckpointWindowRefusesTooFewGemsGivesUsesForARewardedAdAndIsFreeForOwners()
        {
            using Game game = PlayHeaven(s => s.NumGems = 297);
            game.RunTo(11);
            Assert.True(game.WaitUntil(() => Game.Active("CanvasCheckpoint") != null, 5));
            game.Run("click BuyUses");
            // The 2 gems picked up before x 11 bring 297 to 299, still under 300, so the purchase
            // is refused and the window stays.
            Assert.Equal(299, game.Save.NumGems);
            Assert.NotNull(Game.Active("CanvasCheckpoint"));

            // A watched rewarded video grants uses and leaves the game on the pause panel.
            game.Run("click WatchAd", "wait 0.1");
            Assert.Contains("rewarded video YOUR_REWARDED_VIDEO_ID watched to the end", game.Output);
            Assert.True(Play.HasUsesLeft());
            Assert.NotNull(Game.Active("CanvasPause"));

            using Game owner = PlayHeaven(s => s.explorerBought = true);
            owner.RunTo(11);
            Assert.True(owner.WaitUntil(() => Game.Active("CanvasCheckpoint") != null, 5));
            // With explorerBought set, the window offers no ad, and PlayFree grants uses directly.
            Assert.Null(Game.Active("WatchAd"));
            owner.Run("click PlayFree", "wait 0.1");
            Assert.True(Play.HasUsesLeft());
        }

        [Fact]
        public void PausingStopsTheRunAndShowsTheLevelUntilResumed()
        {
            using Game game = PlayHeaven();
            game.RunTo(6);
            // The host's pause and resume leave the game on its own pause panel with time stopped,
            // so the player stays put for a second.
            game.Run("pause", "resume", "wait 0.5");
            string paused = game.Show();
            Assert.Contains("PauseLevelName  \"Heaven\"", paused);
            Assert.Contains("PausePercent  \"" + Mathf.RoundToInt(Play.currentLevel.GetPercentaje() * 100) + "%\"", paused);
            Assert.Equal(0, Time.timeScale);
            float x = Game.Player.transform.position.x;
            game.Run("wait 1");
            Assert.Equal(x, Game.Player.transform.position.x);

            game.Run("click Resume", "wait 0.5");
            Assert.True(Game.Player.transform.position.x > x);
            game.Run("click Pause", "wait 0.4", "click PauseLevelList", "wait 0.1");
            Assert.Contains("scene 10_World1", game.Show());
        }

        [Fact]
        public void TheEndPanelRestartsTheLevelAfterTheRatePromptOrGoesToTheLevelListOrTheMap()
        {
            using Game game = PlayHeaven(s => s.levelsBuyed = 2);
            // A levelsBuyed of 2 makes the rate prompt come before the first restart, and closing
            // it starts attempt 2.
            RunHeaven(game);
            game.Run("wait 5.1", "click Restart", "wait 0.5");
            Assert.NotNull(Game.Active("CanvasRateUs"));
            game.Run("click CloseRateUs", "wait 0.1");
            Assert.Equal("2", Play.currentLevel.textAttempsNum.text);
            Assert.Contains("state Game", game.Show());

            RunHeaven(game);
            // The prompt shows only once, so the second restart goes straight on.
            game.Run("wait 5.1", "click Restart", "wait 0.1");
            Assert.Null(Game.Active("CanvasRateUs"));
            RunHeaven(game);
            game.Run("wait 5.1", "click EndWorldMap", "wait 0.1");
            Assert.Contains("scene 03_WorldSelection", game.Show());
        }

        [Fact]
        public void ARestartAfterNinetySecondsOfPlayShowsAnInterstitialUnlessNoAdsWasBought()
        {
            // Each pass builds its own game, the second one with NoAdsBought set.
            foreach (bool noAds in new[] { false, true })
            {
                using Game game = PlayHeaven(s => s.NoAdsBought = noAds);
                game.RunTo(11);
                Assert.True(game.WaitUntil(() => Game.Active("CanvasCheckpoint") != null, 5));
                // 91 s at the window passes the 90 s of play after which closing it restarts with
                // an interstitial; the music is muted to -80 while the ad shows and is back at 0
                // by 0.1 s later.
                game.Run("wait 91", "click CloseCheckpoint");
                Assert.Equal(noAds ? 0 : -80, Game.Find<AudioManager>().mixer.exposed["MusicVolume"]);
                game.Run("wait 0.1");
                Assert.Equal(0, Game.Find<AudioManager>().mixer.exposed["MusicVolume"]);
                Assert.Equal(!noAds, game.Output.Contains("[ads] interstitial YOUR_INTERSTITIAL_ID shown"));
                Assert.Equal(!noAds, Game.Active("CanvasPause") != null);
            }
        }

        [Fact]
        public void TheTutorialShowsEachHintInTurnLocksColourUntilItsStepAndMarksItselfPlayed()
        {
            using var game = new Game();
            // Without hasPlayTutorial, Play leads into the tutorial scene.
            game.Run("click Play", "wait 0.5");
            Assert.Contains("scene 02_Tutorial", game.Show());
            game.RunTo(3).Run("key P", "wait 0.1");
            Assert.Equal(ColorType.A, Game.Player.colorType);
            Assert.NotNull(Game.Active("JumpHint"));

            // The help panel stops time until it is closed.
            game.Run("click Help");
            Assert.Equal(0, Time.timeScale);
            game.Run("click CloseHelp");

            game.RunTo(9.5f).Run("touch 0.75 0.5");
            game.RunTo(17).Run("touch 0.25 0.5");
            Assert.NotNull(Game.Active("ColourHint"));
            game.RunTo(31);
            Assert.NotNull(Game.Active("CollisionHint"));
            game.Run("key P");
            game.RunTo(45);
            Assert.NotNull(Game.Active("HoldJumpHint"));
            // After this last touch, given a third value of 12, the tutorial finishes, marks
            // itself played and unlocks its achievement without any exception.
            game.Run("touch 0.75 0.5 12");
            Assert.True(game.WaitUntil(() => Play.GetIsLevelCompleted(), 10));
            Assert.True(game.Save.hasPlayTutorial);
            Assert.Contains("achievement ACHIEVEMENT_ID_NEWBIE unlocked", game.Output);
            Assert.DoesNotContain("[exception]", game.Output);
        }

        [Fact]
        public void CountedAchievementsReportStepsWhileSignedInAndTheirCountsAreKeptInTheSave()
        {
            using Game game = PlayHeaven(signInFails: true);
            // The death near x 14 counts for the counted achievement; while signed out nothing is
            // reported, but the count of 1 is in the save after a restart.
            game.RunTo(14);
            Assert.True(game.WaitUntil(() => !Game.Player.IsPlaying(), 5));
            game.Run("wait 1.1");
            Assert.DoesNotContain("ACHIEVEMENT_ID_IT_WAS_AN_ACCIDENT", game.Output);
            Game again = game.Restart();
            Assert.Equal(1, again.Save.ItWasAnAccident);

            using Game signedIn = PlayHeaven();
            signedIn.RunTo(14);
            Assert.True(signedIn.WaitUntil(() => !Game.Player.IsPlaying(), 5));
            signedIn.Run("wait 1.1");
            // When signed in, the same death is reported as 1 of 100 steps.
            Assert.Contains("achievement ACHIEVEMENT_ID_IT_WAS_AN_ACCIDENT at 1/100 steps", signedIn.Output);
        }

        [Fact]
        public void LowGraphicsLevelsUseTheSecondCameraChild()
        {
            using Game game = PlayHeaven(s => s.LowGraphics = true);
            Assert.Null(Game.Active("HighGraphics"));
            Assert.NotNull(Game.Active("LowGraphics"));
        }
    }
}
