// Stand-in for the Google Play Games platform: sign-in as a local player (refused with GAME_SIGN_IN=fail), saved games, achievements and leaderboards kept in the data folder; answers arrive on the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser, ISavedGameClient
    {
        const string PlayerId = "player-1";

        static PlayGamesPlatform instance;

        bool signedIn;

        internal static void Reset() => instance = null;

        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        static string Folder => Path.Combine(Engine.Settings.DataDir, "playgames");

        static void Print(string line) => Engine.Print("[playgames] " + line);

        static Dictionary<string, T> Load<T>(string file)
        {
            string path = Path.Combine(Folder, file);
            return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, T>>(File.ReadAllText(path)) : new Dictionary<string, T>();
        }

        static void Store<T>(string file, Dictionary<string, T> values)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, file), JsonSerializer.Serialize(values));
        }

        #region sign-in
        public ILocalUser localUser => this;

        public string id => signedIn ? PlayerId : "";

        public bool authenticated => signedIn;

        public void Authenticate(Action<bool> callback)
        {
            Engine.Defer(() =>
            {
                signedIn = !Engine.Settings.SignInFails;
                Print(signedIn ? "signed in as " + PlayerId : "sign-in failed");
                callback(signedIn);
            });
        }
        #endregion

        #region achievements and leaderboards
        public Achievement GetAchievement(string achievementId)
        {
            Load<int>("achievements.json").TryGetValue(achievementId, out int steps);
            // Every id counts as unlocked at 100 stored steps, and it is read even when signed
            // out; the plugin uses each achievement's own state and step total.
            return new Achievement { IsUnlocked = steps >= 100 };
        }

        void SetSteps(string achievementId, int steps, Action<bool> callback)
        {
            bool ok = signedIn;
            if (ok)
            {
                Dictionary<string, int> all = Load<int>("achievements.json");
                all.TryGetValue(achievementId, out int current);
                all[achievementId] = Math.Min(100, Math.Max(current, steps));
                Store("achievements.json", all);
                Print("achievement " + achievementId + (all[achievementId] >= 100 ? " unlocked" : " at " + all[achievementId] + "/100 steps"));
            }
            Engine.Defer(() => callback(ok));
        }

        public void SetStepsAtLeast(string achId, int steps, Action<bool> callback) => SetSteps(achId, steps, callback);

        /// <summary>
        /// Unlike the plugin, which scales the percentage to each achievement's own step total,
        /// this stub floors progress onto the same 0 to 100 steps. So 99.9 gives 99 and stays
        /// locked, 100 unlocks, and steps never go down.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
            SetSteps(achievementID, (int)Math.Floor(progress), callback);

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = signedIn;
            if (ok)
            {
                Dictionary<string, long> boards = Load<long>("leaderboards.json");
                boards.TryGetValue(board, out long best);
                // The higher score is kept whatever the board's sort order, so a board where lower
                // is better keeps its worst score.
                boards[board] = Math.Max(best, score);
                Store("leaderboards.json", boards);
                Print("score " + score + " reported to " + board + ", best " + boards[board]);
            }
            Engine.Defer(() => callback(ok));
        }

        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            // Start, row count, collection and time span are ignored: only the player's stored
            // best is returned, with an empty user id when signed out.
            Load<long>("leaderboards.json").TryGetValue(leaderboardId, out long best);
            var data = new LeaderboardScoreData { PlayerScore = new PlayGamesScore { userID = id, value = best } };
            Engine.Defer(() => callback(data));
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Load<long>("leaderboards.json").TryGetValue(leaderboardId, out long best);
            Print("leaderboard " + leaderboardId + ": " + PlayerId + " " + best);
        }

        public void ShowAchievementsUI()
        {
            Dictionary<string, int> all = Load<int>("achievements.json");
            Print("achievements: " + (all.Count == 0 ? "none" : string.Join(", ", all.Select(kv => kv.Key + " " + kv.Value + "/100"))));
        }
        #endregion

        #region saved games
        public ISavedGameClient SavedGame => this;

        class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
            public string Description { get; set; }
            public TimeSpan TotalTimePlayed { get; set; }
        }

        static string SavePath(string filename) => Path.Combine(Folder, "saved-games", filename);

        /// <summary>
        /// Source and conflict strategy are ignored, since there is only one local copy to open.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            bool ok = signedIn;
            var meta = new Metadata { Filename = filename };
            if (ok && File.Exists(SavePath(filename) + ".meta"))
            {
                string[] lines = File.ReadAllLines(SavePath(filename) + ".meta");
                meta.TotalTimePlayed = TimeSpan.FromSeconds(double.Parse(lines[0], System.Globalization.CultureInfo.InvariantCulture));
                meta.Description = lines.Length > 1 ? lines[1] : "";
            }
            Print(ok ? "opened saved game " + filename + ", played " + meta.TotalTimePlayed.TotalSeconds.ToString("0.#") + " s" : "saved game refused: not signed in");
            Engine.Defer(() => completedCallback(ok ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError, meta));
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            string path = SavePath(metadata.Filename);
            byte[] data = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
            Print("read saved game " + metadata.Filename + ", " + data.Length + " bytes");
            Engine.Defer(() => completedCallback(SavedGameRequestStatus.Success, data));
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            var meta = new Metadata
            {
                Filename = metadata.Filename,
                TotalTimePlayed = updateForMetadata.UpdatedPlayedTime ?? metadata.TotalTimePlayed,
                Description = updateForMetadata.UpdatedDescription ?? ((Metadata)metadata).Description
            };
            string path = SavePath(metadata.Filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, updatedBinaryData);
            File.WriteAllLines(path + ".meta", new[] { meta.TotalTimePlayed.TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture), meta.Description });
            Print("committed saved game " + meta.Filename + ", " + updatedBinaryData.Length + " bytes, played " + meta.TotalTimePlayed.TotalSeconds.ToString("0.#") + " s");
            Engine.Defer(() => callback(SavedGameRequestStatus.Success, meta));
        }
        #endregion
    }
}
