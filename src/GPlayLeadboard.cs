/*
 * Connects Google Play Games sign-in and one leaderboard to three UI objects that it looks up by
 * name in Awake. A PlayerPrefs string remembers the sign-in state between launches, so Awake signs
 * in again when the string reads "true". Login and LoginLogOut keep that string, the button label
 * and the leaderboard button's sprite and interactability in step. Showing the leaderboard and
 * posting a score do nothing unless the user is signed in.
 */
using UnityEngine;
using System;
using Facebook.Unity;
using UnityEngine.UI;

public class GPlayLeadboard : MonoBehaviour {  


	public  Sprite googlePlayLeaderboardSelectable;	
	public  Sprite googlePlayLeaderboardNotSelectable;

	private Text signInOutButtonText;

	private Button showLeaderboardButton;
	private Image showLeaderboardButtonIcon;

	static Action<bool> authenticationCallback;



	void Awake()
	{
		// If a name is not found among active objects, Find returns null and GetComponent throws.
		signInOutButtonText = GameObject.Find ("SignInOutGooglePlayText").GetComponent<Text> ();
		showLeaderboardButton = GameObject.Find ("ShowLeaderBoardGooglePlay").GetComponent<Button> ();
		showLeaderboardButtonIcon = GameObject.Find ("GooglePlayIcon").GetComponent<Image> ();
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();
		// Convert.ToBoolean parses the stored "true" or "false" that Login and LoginLogOut write.
		if(PlayerPrefs.HasKey("isGooglePlayLoggedIn") && System.Convert.ToBoolean(PlayerPrefs.GetString("isGooglePlayLoggedIn")))
			Login();
	}


	private void Login()
	{
		// Only success updates the UI and flag, so a failed attempt leaves the signed-out state.
		GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((bool success) => {
				if (success) {
					this.signInOutButtonText.text = "Sign out";
					this.showLeaderboardButton.interactable = true;
					this.showLeaderboardButtonIcon.sprite = googlePlayLeaderboardSelectable;
					PlayerPrefs.SetString("isGooglePlayLoggedIn","true");
					Debug.Log("Login Sucess");
				}
	}, false);
}


		

public void showLeaderboard()
{
		if ( GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated) {
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID");
		} 
}


/// <summary>
/// When signed out, the UI changes later in Login's callback. When signed in, it resets at once.
/// </summary>
public void LoginLogOut()
{
		if (!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated) {
			Login();
		} else {
			GooglePlayGames.PlayGamesPlatform.Instance.SignOut () ;
			this.signInOutButtonText.text = "Sign in";
			this.showLeaderboardButton.interactable = false;
			this.showLeaderboardButtonIcon.sprite = googlePlayLeaderboardNotSelectable;
		
			PlayerPrefs.SetString("isGooglePlayLoggedIn","false");
		}
	}


		/// <summary>
		/// Returns quietly when signed out. The report callback ignores its result.
		/// </summary>
		public void postScore(int score){
		if (!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
			return;
		GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score,"LEADERBOARD_ID", (success) => {
		});
		}
}
