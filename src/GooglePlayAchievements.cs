/*
 * Wraps Google Play Games for the rest of the game: it shows the achievements screen, signs in on
 * demand, and unlocks, increments or checks achievements by id. Every call goes through
 * PlayGamesPlatform.Instance and first checks that the local user is signed in, so nothing is
 * reported while signed out.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GooglePlayAchievements : MonoBehaviour
{
	private Text signInOutButtonText;
	private Button showLeaderboardButton;
	private Image showLeaderboardButtonIcon;
	public Sprite googlePlayLeaderboardSelectable;

	/// <summary>
	/// The three UI objects are looked up by scene name, so they must exist under exactly these
	/// names when this object wakes.
	/// </summary>
	void Awake()
	{
		signInOutButtonText = GameObject.Find ("SignInOutGooglePlayText").GetComponent<Text> ();
		showLeaderboardButton = GameObject.Find ("ShowLeaderBoardGooglePlay").GetComponent<Button> ();
		showLeaderboardButtonIcon = GameObject.Find ("GooglePlayIcon").GetComponent<Image> ();
	}

	public void showAchievements() {
		if (GameManager.isGameStarted || GameManager.isDialogShow) {
			return;
		}

		// When signed out, the screen opens only after a successful sign-in. That callback also
		// relabels the button to sign out, enables the leaderboard button with its selectable icon
		// and saves the login flag in PlayerPrefs. A failed sign-in changes nothing.
		if (!PlayGamesPlatform.Instance.localUser.authenticated) {
			PlayGamesPlatform.Instance.Authenticate (success => {
				if (success) 
				{
					signInOutButtonText.text = 	"Sign out";
					showLeaderboardButton.interactable = true;
					showLeaderboardButtonIcon.sprite = googlePlayLeaderboardSelectable;
					PlayerPrefs.SetString ("isGooglePlayLoggedIn", "true");
					PlayGamesPlatform.Instance.ShowAchievementsUI();
				}
			});
		} else {
			PlayGamesPlatform.Instance.ShowAchievementsUI();
		}
	}

	public bool isAchievementComplete(string achievementId) {
		// Signed out always reads as not unlocked.
		if (PlayGamesPlatform.Instance.localUser.authenticated) {
			return PlayGamesPlatform.Instance.GetAchievement (achievementId).IsUnlocked;
		}
		return false;
	}

	public void completeAchievement(string achievementId) {
		if (PlayGamesPlatform.Instance.localUser.authenticated) {
			PlayGamesPlatform.Instance.ReportProgress (achievementId, 100.0d, (bool success) => {
				if (success) {
					Debug.Log (PlayGamesPlatform.Instance.GetAchievement (achievementId).Name + " success updated");
				}	
			});
		}
	}

	public void updateAchievementCount(string achievementId, int count) {
		if (PlayGamesPlatform.Instance.localUser.authenticated) {
		PlayGamesPlatform.Instance.IncrementAchievement (achievementId, count, (bool success) => {
				if (success) {
					Debug.Log (PlayGamesPlatform.Instance.GetAchievement (achievementId).Name + " success updated");
				}
			});
		}

	}

}
