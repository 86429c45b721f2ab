/*
 * Signs in to Google Play Games and shows a leaderboard, submitting the win count stored under
 * "Twn". Awake tries a silent sign-in on each of the first three launches, counted in "GPS". A
 * click signs in first if needed and opens the leaderboard once sign-in succeeds.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
 using GooglePlayGames.BasicApi;
public class GPGS : MonoBehaviour {
	private const float FontSizeMult = 0.05f;
	private bool mWaitingForAuth = false;
	public Text mStatusText;
	string LeaderBID;
	void Awake () {
		LeaderBID = "LEADERBOARD_ID_PLACEHOLDER";
		GooglePlayGames.PlayGamesPlatform.Activate();
		if (PlayerPrefs.GetInt ("GPS") < 3) {
			PlayerPrefs.SetInt ("GPS", PlayerPrefs.GetInt ("GPS")+1);
			StartAuth (false);
		}
	}

	public void LoginGPG () {
		if (!Social.localUser.authenticated) {
			StartAuth (true);
		}
	}
	public void ShowLeaderB () {
		OnMouseDown ();
	}
	void Start () {
	}
	public void OnMouseDown () {
		if (Social.localUser.authenticated) {
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(LeaderBID);
			SubmitScore (PlayerPrefs.GetInt ("Twn"));
		} else {
			StartAuth (true);
		}
	}
	public void SubmitScore  ( int Score) {
		if (Social.localUser.authenticated) {
			Social.ReportScore(Score, LeaderBID, success => {});
		}
	}
	void StartAuth (bool clicked) {
		// While a request is pending, further requests are ignored; the callback clears the flag
		// whatever the result.
		if (mWaitingForAuth) {
			return;			
		}
		if (!Social.localUser.authenticated) {
			mWaitingForAuth = true;
        	Social.localUser.Authenticate(success =>
			{
				mWaitingForAuth = false;
				if (success) {
					SubmitScore (PlayerPrefs.GetInt ("Twn"));
					if (clicked) {
						GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(LeaderBID);
					}
				}
			});
		}

	}

}
