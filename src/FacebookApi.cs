/*
 * Initializes the Facebook SDK on Awake if needed, then reads or posts the player's score at
 * "/me/scores". A read answers through the caller's callback, and a post passes none.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The player's score on Facebook, under "/me/scores".
/// </summary>
public class FacebookApi : MonoBehaviour {

	void Awake() {
		if (!FB.IsInitialized)
			FB.Init();
	}

	public void getPlayerScore(FacebookDelegate<IGraphResult> callback) {
		FB.API("/me/scores", HttpMethod.GET, callback);
	}

	public void postPlayerScore(int score) {
		FB.API("/me/scores", HttpMethod.POST, null, new Dictionary<string, string> { { "score", score.ToString() } });
	}
}
