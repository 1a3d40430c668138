/*
 * Sets up Google Play Games with saved games at Start and signs in, then loads the save through
 * SaveManager: the local save first, then cloud or test data after sign-in. Score and UI calls
 * need an authenticated user; without one, ShowRanking and ShowAchievements start a sign-in
 * instead.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;


public class SocialManager : Singleton<SocialManager>
{
	ILeaderboard _leaderboard;

	private string leaderboard = "YOUR_LEADERBOARD_ID";

	void Start ()
	{

		// Enables saving game progress.
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder ()
			.EnableSavedGames ()
			.Build ();

		// Initializes the Google Play Games platform.
		PlayGamesPlatform.InitializeInstance (config);

		// Activates the Google Play Games platform.
		PlayGamesPlatform.Activate ();

		LoginGooglePlay ();
	}

	public void LoginGooglePlay ()
	{
		// The local save loads on every call, even when the user is already signed in and nothing
		// else follows.
		Singleton<SaveManager>.Instance.LoadLocal ();
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate (
                (bool success) => {
				if (success) {
					Debug.Log ("Login successful on Google Play!");
					Singleton<SaveManager>.Instance.SetPlayServicesId(Social.localUser.id);
                    if (Singleton<SaveManager>.Instance.GetLoadTestSave())
                    {
                        Singleton<SaveManager>.Instance.LoadTest();
                    }
                    else
                    {
                        Singleton<SaveManager>.Instance.LoadCloud();
                    }
				} else {
					Debug.LogWarning ("Failed to sign in with Google Play Games.");
					// On failure the id is still passed on, and only the test save can load; the
					// cloud save is skipped.
					Singleton<SaveManager>.Instance.SetPlayServicesId(Social.localUser.id);
                    if (Singleton<SaveManager>.Instance.GetLoadTestSave())
                    {
                        Singleton<SaveManager>.Instance.LoadTest();
                    }
                    else
                    {
                    }

                }
			});
		}
	}

	public void LoginGameCenter ()
	{
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
					Debug.Log ("Login successful on Game Center!");
				} else {
					// The callback can report failure while the user is authenticated, so that
					// case is checked before falling back to the local save.
					if (Social.localUser.authenticated) {
						Debug.Log ("Login successful on Game Center! (when not success)");
					} else {
						Debug.LogWarning ("Failed to sign in with Game Center");
						Singleton<SaveManager>.Instance.LoadLocal ();
					}
				}
			});
		}
	}

	public void PushRanking (int value)
	{
		if (Social.localUser.authenticated) {
			Social.ReportScore (value, leaderboard, (bool success) => {
				
			});
		}
	}

	public void CheckScore (int score)
	{
		
		if (Social.localUser.authenticated) {
            // Loads one all-time public score centred on the player, so data.PlayerScore holds the
            // player's own entry.
            PlayGamesPlatform.Instance.LoadScores(leaderboard,
                LeaderboardStart.PlayerCentered,
                1,
                LeaderboardCollection.Public,
                LeaderboardTimeSpan.AllTime,
                (data) =>
                {
					if (data.PlayerScore.userID.Equals(Social.localUser.id))
					{
                        // Only a higher score is reported: with 120 stored, 150 is pushed, while
                        // 120 or 100 are not.
                        if(score > data.PlayerScore.value)
						{
                            PushRanking(score);
						}
						else if (score < data.PlayerScore.value)
						{
						}
					}
                });
        }
	}

    public void ShowRanking() {
        // The cast to PlayGamesPlatform depends on Activate having run in Start. Signing in does
        // not open the leaderboard afterwards, so the player must ask again.
        if (Social.localUser.authenticated)
        {
            
                ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard);
        }
        else
        {
            LoginGooglePlay();
        }
	}

    public void ShowAchievements() {
        if (Social.localUser.authenticated)
        {

            ((PlayGamesPlatform)Social.Active).ShowAchievementsUI();
        }
        else
        {
            LoginGooglePlay();
        }
        
    }
}
