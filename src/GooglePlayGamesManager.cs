/*
 * Shared social constants: an achievement kind enumeration with fixed integer values, and the
 * identifier of the ranking leaderboard.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games.Stats;

public enum AchievementType
{
	Incremental 	= 0,
	Numerical		= 1,
	Boolean			= 2,
}

public static class SocialResources
{
    //leaderboards
    public const string leaderboard_rankingbeta = "LEADERBOARD_ID_PLACEHOLDER";
}
