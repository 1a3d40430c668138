/*
 * Checks the ranking and achievements buttons against the simulated games service. When signed in,
 * they log the leaderboard and the achievements. When signed out, each click starts a sign-in
 * instead. A successful sign-in also opens the SaveData saved game before the leaderboard is
 * shown.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SocialTests
    {
        [Fact]
        public void RankingAndAchievementsScreensShowWhenSignedIn()
        {
            using var game = new Game();
            game.Run("click Ranking", "click Achievements");
            Assert.Contains("[playgames] leaderboard YOUR_LEADERBOARD_ID: player-1 0", game.Output);
            Assert.Contains("[playgames] achievements: none", game.Output);
        }

        [Fact]
        public void SignedOutTheyStartASignInThatThenLoadsTheCloudSave()
        {
            using var game = new Game(signInFails: true);
            int mark = game.Output.Length;
            game.Run("click Ranking", "wait 0.1", "click Achievements", "wait 0.1");
            string tries = game.OutputSince(mark);
            // Occurrences are counted by splitting: two failures give three pieces, so Length
            // minus 1 is 2, one per click.
            Assert.Equal(2, tries.Split("[playgames] sign-in failed").Length - 1);
            Assert.DoesNotContain("leaderboard", tries);
            Assert.DoesNotContain("achievements:", tries);

            // Engine.Settings is changed mid-session so the next sign-in attempt succeeds.
            Engine.Settings.SignInFails = false;
            // The first Ranking click only starts the sign-in, as the failed tries above show. The
            // second is made after it has completed.
            game.Run("click Ranking", "wait 0.1", "click Ranking");
            Assert.Contains("[playgames] signed in as player-1", game.Output);
            Assert.Contains("[playgames] opened saved game SaveData", game.Output);
            Assert.Contains("[playgames] leaderboard YOUR_LEADERBOARD_ID", game.Output);
        }
    }
}
