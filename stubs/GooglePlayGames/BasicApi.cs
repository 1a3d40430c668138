// Stand-in for the Google Play Games plugin's data types (GooglePlayGames.BasicApi, .BasicApi.SavedGame, .Native.PInvoke).
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            bool savedGames;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            /// <summary>
            /// Only the saved-games switch is kept here; the plugin's builder also takes other
            /// options, such as requesting an email or a server auth code, which this stub does not
            /// offer.
            /// </summary>
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { EnableSavedGames = savedGames };
        }
    }

    public class Achievement
    {
        public bool IsUnlocked { get; internal set; }
    }

    public class PlayGamesScore : IScore
    {
        public string userID { get; internal set; }
        public long value { get; internal set; }
    }

    public class LeaderboardScoreData
    {
        public IScore PlayerScore { get; internal set; }
    }

    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }

    public enum LeaderboardStart
    {
        TopScores,
        PlayerCentered
    }

    public enum LeaderboardCollection
    {
        Public,
        Social
    }

    public enum LeaderboardTimeSpan
    {
        Daily,
        Weekly,
        AllTime
    }

    public enum CommonStatusCodes
    {
        Success
    }

    public enum Gravity
    {
        TOP,
        BOTTOM
    }

    /// <summary>
    /// Empty in this stub; the plugin's PlayerStats carries the player's statistics, such as
    /// session counts and churn probability.
    /// </summary>
    public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success = 1,
        TimeoutError = -1,
        InternalError = -2,
        AuthenticationError = -3,
        BadInputError = -4
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime,
        UseOriginal,
        UseUnmerged
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        TimeSpan TotalTimePlayed { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public TimeSpan? UpdatedPlayedTime { get; private set; }
        public string UpdatedDescription { get; private set; }

        public struct Builder
        {
            TimeSpan? playedTime;
            string description;

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                playedTime = newPlayedTime;
                return this;
            }

            public Builder WithUpdatedDescription(string newDescription)
            {
                description = newDescription;
                return this;
            }

            public SavedGameMetadataUpdate Build() =>
                new SavedGameMetadataUpdate { UpdatedPlayedTime = playedTime, UpdatedDescription = description };
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}
