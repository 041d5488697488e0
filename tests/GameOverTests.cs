using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverTests : SceneTest {

	static GameManager Manager => Find<GameManager>("GameManager");

	[Fact]
	public void GameOverShowsTheScoreSavesItAndHappensOnce() {
		SignedIn();
		StartRound();
		Text scoreText = Find<Text>("ScoreText");
		Run("tap", "wait 0.5");
		LoseAllLives();
		Assert.True(GameManager.isGameOver);
		// The result label copies the in-round score text, so "120" on ScoreText must read "Score:
		// 120" here.
		Assert.Equal("Score: " + scoreText.text, Find<Text>("PlayerScoreText").text);
		Assert.True(Visible("GameOverText") && Visible("RetryButton") && Visible("GiveUpButton") && Visible("ShareScoreButton"));
		Assert.True(Find<AdmobManager>("GameManager").bottomBannerView.isShown);
		Assert.Equal(1, PlayerPrefs.GetInt("PlayCount"));
		// The saved best is the float score truncated, so 120.9 is stored as 120.
		Assert.Equal((int)GameManager.score, PlayerPrefs.GetInt("PlayerScore"));
		Assert.Equal(1f, Time.timeScale);
		// Right after game over the camera sits left of x = -0.5 and must settle between -0.1 and
		// 0 within 3 seconds.
		Assert.True(Camera.main.transform.position.x < -0.5f);
		Run("wait 3");
		Assert.InRange(Camera.main.transform.position.x, -0.1f, 0f);
		Assert.True(PlayGamesPlatform.Instance.GetAchievement("YOUR_ACHIEVEMENT_ID_1").IsUnlocked);
		Assert.Equal(1, PlayGamesPlatform.Instance.GetAchievement("YOUR_ACHIEVEMENT_ID_2").CurrentSteps);
		// A second GameOver call must not count another play.
		Manager.GameOver();
		Assert.Equal(1, PlayerPrefs.GetInt("PlayCount"));
	}

	[Fact]
	public void GiveUpShowsNewHighscoreOnlyWhenTheBestIsBeaten() {
		PlayerPrefs.SetInt("PlayCount", 1);
		PlayerPrefs.SetInt("PlayerScore", 1000);
		StartRound();
		LoseAllLives();
		Assert.Equal(1000, PlayerPrefs.GetInt("PlayerScore"));
		// After giving up, the retry click must not start a round.
		Run("click GiveUpButton", "click RetryButton", "wait 1");
		Assert.False(GameManager.isGameStarted);
		Assert.Equal("Highscore: 1000", Find<Text>("HighScoreText").text);
		Assert.True(Visible("GameTitleText"));

		// Lowered so the next round's score beats the stored best.
		PlayerPrefs.SetInt("PlayerScore", 1);
		Restart("tap", "wait 3");
		LoseAllLives();
		Run("click GiveUpButton", "wait 1");
		Assert.Equal("New Highscore: " + PlayerPrefs.GetInt("PlayerScore"), Find<Text>("HighScoreText").text);
	}

	[Fact]
	public void RetryRespawnsTheSamePlayerForANewRound() {
		StartRound();
		GameObject box = Find("Player");
		// The double tap flips gravity and the speed pickup raises speed to 7, so the checks below
		// prove Retry undoes both.
		Run("tap", "wait 0.1", "tap", "hit powerUpSpeed");
		LoseAllLives();
		Run("click RetryButton", "wait 0.1");
		Assert.True(GameManager.isGameStarted);
		Assert.Same(box, Find("Player"));
		Assert.InRange(GameManager.score, 0, 0.1f);
		Assert.Equal(4, box.GetComponent<Player>().Lives);
		Assert.Equal(5f, PlayerMove.currentSpeed);
		Assert.True(PlayerMove.right && Physics2D.gravity.x > 0);
	}

	[Fact]
	public void ShareScoreSharesThePoints() {
		StartRound();
		LoseAllLives();
		Assert.Contains("I got " + (int)GameManager.score + " points", Run("click ShareScoreButton"));
	}

	[Fact]
	public void PauseStopsTimeAndResumeBringsItBack() {
		StartRound();
		Run("click PauseButton");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Visible("ResumeButton") && Visible("RetryButtonAgain") && Visible("GiveUpAgainButton") && Visible("PauseText"));
		Assert.False(Find<PlayerMove>("Player").enabled);
		Assert.False(Find<AudioSource>("GameManager").isPlaying);
		Assert.True(Find<AdmobManager>("GameManager").bottomBannerView.isShown);
		Run("click ResumeButton");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Find<AudioSource>("GameManager").isPlaying);
		Assert.True(Find<PlayerMove>("Player").enabled);
		LoseAllLives();
		// Pausing after game over or after giving up must leave time running.
		Manager.PauseGame();
		Assert.Equal(1f, Time.timeScale);
		Run("click GiveUpButton", "wait 1");
		Manager.PauseGame();
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RetryAgainStartsANewRoundFromThePauseMenu() {
		StartRound();
		// The trap costs a life and the shield starts, so the retry must restore four lives and
		// end the shield.
		Run("hit Trap", "hit powerUpShield", "wait 1", "click PauseButton", "click RetryButtonAgain", "wait 1");
		Assert.True(GameManager.isGameStarted);
		Assert.False(PowerUpShield.isActivated);
		Assert.Equal(4, Find<Player>("Player").Lives);
		Assert.True(Find<PlayerMove>("Player").enabled);
		Assert.NotEqual(0f, Time.timeScale);
	}

	[Fact]
	public void GiveUpAgainReturnsToTheTitleAndANewPlayerFollows() {
		StartRound();
		GameObject box = Find("Player");
		Run("hit powerUpShield", "click PauseButton", "click GiveUpAgainButton", "wait 1");
		// Checked with == because a destroyed engine object equals null only through the
		// overloaded operator.
		Assert.True(box == null);
		Assert.False(PowerUpShield.isActivated);
		Assert.True(Visible("GameTitleText"));
		Run("tap");
		Assert.NotNull(Find("Player"));
		Assert.True(GameManager.isGameStarted);
	}
}
