// Stand-in for Unity's social API (Social and UnityEngine.SocialPlatforms): the active platform, which is a signed-out local one until Play Games activates itself.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
    }

    public interface ILeaderboard { }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportProgress(string achievementID, double progress, Action<bool> callback);

        void ReportScore(long score, string board, Action<bool> callback);
    }

    /// <summary>The platform before any other is activated: nobody can sign in and nothing is reported.</summary>
    internal class LocalPlatform : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser => this;
        public string id => "";
        public bool authenticated => false;

        /// <summary>
        /// Sign-in always fails here, whereas Unity's local platform signs a local user in.
        /// </summary>
        public void Authenticate(Action<bool> callback) => Engine.Defer(() => callback(false));

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => Engine.Defer(() => callback(false));

        public void ReportScore(long score, string board, Action<bool> callback) => Engine.Defer(() => callback(false));
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new LocalPlatform();

        public static ILocalUser localUser => Active.localUser;

        internal static void Reset() => Active = new LocalPlatform();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
            Active.ReportProgress(achievementID, progress, callback);

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }
}
