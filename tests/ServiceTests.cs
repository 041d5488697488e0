using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : SceneTest {

	static void AssertSignedIn(bool signedIn) {
		Assert.Equal(signedIn, PlayGamesPlatform.Instance.localUser.authenticated);
		Assert.Equal(signedIn ? "Sign out" : "Sign in", Find<Text>("SignInOutGooglePlayText").text);
		Assert.Equal(signedIn, Find<Button>("ShowLeaderBoardGooglePlay").interactable);
		Assert.Equal(signedIn ? "LeaderboardSelectable" : "LeaderboardNotSelectable", Find<Image>("GooglePlayIcon").sprite.name);
		Assert.Equal(signedIn ? "true" : "false", PlayerPrefs.GetString("isGooglePlayLoggedIn"));
	}

	[Fact]
	public void LeaderboardDialogOpensBlocksTheTitleAndCloses() {
		Start("click LeaderboardButton");
		Assert.True(GameManager.isDialogShow);
		Assert.Equal("DialogDropDownAnimation", Find<Animation>("LeaderboardDialog").clip.name);
		// With the dialog open, taps and the other title buttons do nothing: no round starts and
		// no bracketed service line is printed.
		string output = Run("tap", "click ShareUsButton", "click RateUsButton", "click AchievementButton");
		Assert.Null(Find("Player"));
		Assert.DoesNotContain("[", output);
		Run("click CloseLeaderboardButton");
		Assert.False(GameManager.isDialogShow);
		Assert.Equal("DialogFlyUpAnimation", Find<Animation>("LeaderboardDialog").clip.name);
		// After the dialog closes, the tap starts a round, so the leaderboard button no longer
		// opens the dialog.
		Run("tap", "click LeaderboardButton");
		Assert.False(GameManager.isDialogShow);
	}

	[Fact]
	public void SignInAndOutIsShownSavedAndRememberedAtTheNextStart() {
		Start("click LeaderboardButton", "click SignInOutGooglePlay");
		AssertSignedIn(true);
		// Restart keeps the saved flag, so the next start signs in again.
		Restart();
		AssertSignedIn(true);
		Assert.Contains("[play games] leaderboard LEADERBOARD_ID", Run("click ShowLeaderBoardGooglePlay"));
		Run("click SignInOutGooglePlay");
		AssertSignedIn(false);
		Assert.DoesNotContain("[play games]", Run("click ShowLeaderBoardGooglePlay"));
		Restart();
		Assert.False(PlayGamesPlatform.Instance.localUser.authenticated);
	}

	[Fact]
	public void SignedInTheLeaderboardKeepsTheBestScore() {
		SignedIn();
		StartRound();
		Run("wait 5");
		LoseAllLives();
		// The best score is the round's score truncated to an int. The second round skips the 5 s
		// wait and scores lower, so the stored best stays.
		long best = PlayGamesPlatform.Instance.scores["LEADERBOARD_ID"];
		Assert.Equal((int)GameManager.score, best);
		Run("click RetryButton", "wait 0.1");
		LoseAllLives();
		Assert.Equal(best, PlayGamesPlatform.Instance.scores["LEADERBOARD_ID"]);
	}

	[Fact]
	public void AchievementsScreenSignsInFirstAndIsIgnoredDuringARound() {
		Start();
		// Signed out, the achievements button signs in first and then shows the list. Once a tap
		// starts a round, it prints nothing.
		Assert.Contains("[play games] achievements:", Run("click AchievementButton"));
		AssertSignedIn(true);
		Assert.Contains("[play games] achievements:", Run("click AchievementButton"));
		Assert.DoesNotContain("[play games]", Run("tap", "click AchievementButton"));
	}

	[Fact]
	public void SignedOutAchievementReportsDoNothing() {
		StartRound();
		LoseAllLives();
		// Without SignedIn, game over reports no achievements.
		Assert.Empty(PlayGamesPlatform.Instance.achievements);
	}

	[Fact]
	public void FacebookGetsTheScoreWhenNoneIsStoredOrItIsBeaten() {
		StartRound();
		// The first round stores its score. The second waits only 0.1 s, scores lower and does not
		// replace it. The third waits 20 s and beats it.
		Run("facebook on", "wait 3");
		LoseAllLives();
		Assert.Equal((int)GameManager.score, FB.StoredScore);
		Run("click RetryButton", "wait 0.1");
		LoseAllLives();
		Assert.NotEqual((int)GameManager.score, FB.StoredScore);
		Run("click RetryButton", "wait 20");
		LoseAllLives();
		Assert.Equal((int)GameManager.score, FB.StoredScore);
		Run("facebook off", "click RetryButton", "wait 20");
		Assert.DoesNotContain("[facebook]", Run("wait 0.1") + LoseAllLives());
	}
}
