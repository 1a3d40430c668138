/*
 * Covers the save across launches. It checks sign-in and the cloud save being opened and then read
 * on start, and the choice between local and cloud saves by play time. It also checks local-only
 * saving when sign-in fails, and what a save writes to PlayerPrefs and commits.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SaveTests
    {
        [Fact]
        public void LaunchSignsInThenOpensAndReadsTheCloudSave()
        {
            using var game = new Game();
            string o = game.Output;
            // The IndexOf order checks that signing in comes before opening the cloud save, and
            // opening comes before reading.
            int signedIn = o.IndexOf("[playgames] signed in as player-1");
            Assert.True(signedIn >= 0);
            Assert.True(o.IndexOf("[playgames] opened saved game SaveData") > signedIn);
            Assert.True(o.IndexOf("[playgames] read saved game SaveData") > o.IndexOf("opened saved game"));
            // The signed-in id is kept in PlayerPrefs as lastUserId.
            Assert.Equal("player-1", PlayerPrefs.GetString("lastUserId"));
            Assert.Contains("scene 01_MainMenu", game.Show());
        }

        [Fact]
        public void TheSaveWithTheLongerPlayTimeWinsAndReachesTheLoadListeners()
        {
            using var first = new Game();
            first.Save.PlayTime = 100;
            first.Save.skinIdUnlocked[1] = true;
            first.Save.equipedSkin = 1;
            // Claiming the gift saves, committing 250 gems, a PlayTime of 100 and skin 1 to the
            // cloud.
            first.Run("click Gift", "wait 0.5");
            Assert.Contains("committed saved game SaveData, ", first.Output);

            // The local save falls behind the cloud one: the cloud wins.
            first.Save.PlayTime = 10;
            first.Save.NumGems = 5;
            first.Save.equipedSkin = 0;
            SkinManager.colorA = default; // statics outlive a session here, not a launch
            using var second = first.Restart();
            // The cloud's 250 gems and skin 1 replace the local values, and the skin's colour
            // reaching the static colorA shows that the load reached SkinManager.
            Assert.Equal(250, second.Save.NumGems);
            Assert.Equal(1, second.Save.equipedSkin);
            Assert.Equal(Game.Find<SkinManager>().skinData.skinItems[1].colorA, SkinManager.colorA);

            // Now the local save has played longer: it wins.
            second.Save.PlayTime = 200;
            second.Save.NumGems = 7;
            using var third = second.Restart();
            Assert.Equal(7, third.Save.NumGems);
        }

        [Fact]
        public void AFailedSignInKeepsTheLocalSaveAndSavesLocallyOnly()
        {
            using var first = new Game();
            first.Run("click Gift", "wait 0.5");
            // With sign-in failing, no cloud save is opened, and the local save from the first
            // launch supplies the 250 gems.
            using var offline = first.Restart(signInFails: true);
            Assert.Contains("[playgames] sign-in failed", offline.Output);
            Assert.DoesNotContain("opened saved game", offline.Output);
            Assert.Equal(250, offline.Save.NumGems);

            offline.Run("click Shop", "wait 1", "click FreeGems", "wait 0.5");
            Assert.Equal(350, offline.Save.NumGems);
            Assert.DoesNotContain("opened saved game", offline.Output);
            // The 350 gems saved offline are still there on the next offline launch.
            using var again = offline.Restart(signInFails: true);
            Assert.Equal(350, again.Save.NumGems);
        }

        [Fact]
        public void QuittingSavesAndSavingWritesPrefsUnderThePlayersIdAndCommitsThePlayTime()
        {
            using var game = new Game();
            game.Run("click Options", "wait 0.5", "click Music");
            // Restart runs quit, which saves, so the music setting comes back off with the mixer
            // at -80.
            using var again = game.Restart();
            Assert.False(again.Save.MusicOn);
            Assert.Contains("MusicVolume -80", again.Show());

            again.Save.PlayTime = 42;
            again.Run("click Gift", "wait 0.5");
            Assert.Contains("[playgames] committed saved game SaveData, ", again.Output);
            Assert.Contains("played 42 s", again.Output);
            // Prefs are stored under saveGame followed by the player's id, as JSON holding the gem
            // count and the settings.
            string prefs = PlayerPrefs.GetString("saveGameplayer-1");
            Assert.Contains("\"NumGems\": 250", prefs);
            Assert.Contains("\"MusicOn\": false", prefs);
        }

        [Fact]
        public void ASaveWithLessPlayTimeThanTheCloudDoesNotOverwriteIt()
        {
            using var game = new Game();
            game.Save.PlayTime = 100;
            game.Run("click Gift", "wait 0.5");
            // The local play time drops below the 100 s already committed to the cloud.
            game.Save.PlayTime = 10;
            int mark = game.Output.Length;
            game.Run("click Shop", "wait 1", "click FreeGems", "wait 0.5");
            // The next save opens the cloud copy, finds its longer play time and commits nothing.
            Assert.Contains("opened saved game SaveData, played 100 s", game.OutputSince(mark));
            Assert.DoesNotContain("committed", game.OutputSince(mark));
        }
    }
}
