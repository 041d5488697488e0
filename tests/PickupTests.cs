using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PickupTests : SceneTest {

	static string BoxSprite => Box.GetComponent<SpriteRenderer>().sprite.name;
	/// <summary>
	/// The next of the five colours, wrapping, so index 4 gives 0 and the result never matches the
	/// box.
	/// </summary>
	static Colors Other => (Colors)(((int)BoxColor + 1) % 5);

	[Fact]
	public void SameColourGivesPointsAnotherColourRepaintsTheBox() {
		StartRound();
		Colors own = BoxColor, other = Other;
		float before = GameManager.score;
		Run("hit powerUp" + names[(int)own]);
		// The +200 bonus plus up to one point of time scoring during the hit.
		Assert.InRange(GameManager.score - before, 200, 201);
		Assert.Equal(names[(int)own] + " Power up +200", Find<Text>("TextOverPlayerMessage").text);
		before = GameManager.score;
		// The 1.1 s wait outlasts the pickup cooldown; a pickup straight after another is ignored.
		Run("wait 1.1", "hit powerUp" + names[(int)other]);
		Assert.Equal(other, BoxColor);
		Assert.Equal("Box" + other, BoxSprite);
		// Another colour gives no bonus; 0 to 2 allows for time scoring during the wait.
		Assert.InRange(GameManager.score - before, 0, 2);
	}

	[Fact]
	public void ShieldShowsItsBarAndKeepsTheShieldedLookOfANewColour() {
		StartRound();
		Colors own = BoxColor, other = Other;
		GameObject shield = Find("powerUpShield");
		Run("hit powerUpShield");
		Assert.Equal("ShieldedBox" + own, BoxSprite);
		Assert.Equal("5s", Find<Text>("ShieldBarText").text);
		Assert.Equal(1f, Find<Image>("ShieldBar").fillAmount, 2);
		Run("wait 2");
		Assert.Equal("3s", Find<Text>("ShieldBarText").text);
		// 5 s of shield with 3 s left fills 3 / 5 = 0.6 of the bar.
		Assert.InRange(Find<Image>("ShieldBar").fillAmount, 0.55f, 0.65f);
		float before = GameManager.score;
		Run("hit powerUp" + names[(int)other]);
		Assert.Equal("ShieldedBox" + other, BoxSprite);
		Assert.InRange(GameManager.score - before, 0, 2);
		// 2 + 3.1 = 5.1 s, just past the 5 s shield.
		Run("wait 3.1");
		Assert.False(PowerUpShield.isActivated);
		Assert.Null(Find("ShieldBar"));
		Assert.Equal("Box" + other, BoxSprite);
		Assert.True(shield == null);
	}

	[Fact]
	public void GameOverEndsARunningShield() {
		StartRound();
		Colors own = BoxColor;
		Run("hit powerUpShield", "wait 1");
		Find<GameManager>("GameManager").GameOver();
		Run("wait 0.1");
		Assert.False(PowerUpShield.isActivated);
		Assert.Equal("Box" + own, BoxSprite);
		Assert.Null(Find("ShieldBar"));
	}

	[Fact]
	public void SpeedPointsAndLivesPickups() {
		StartRound();
		Run("hit powerUpSpeed");
		Assert.Equal(7f, PlayerMove.currentSpeed);
		float before = GameManager.score;
		Run("wait 1.1", "hit powerUpPoints");
		Assert.InRange(GameManager.score - before, 500, 502);
		Assert.Equal("+500", Find<Text>("TextOverPlayerMessage").text);
		Run("wait 1.1", "hit powerUpLives");
		// At full lives, four, the pickup adds nothing.
		Assert.Equal("Too much lives", Find<Text>("TextOverPlayerMessage").text);
		Assert.Equal(4, Box.GetComponent<Player>().Lives);
		Run("hit Trap", "wait 1.1", "hit powerUpLives");
		Assert.Equal(4, Box.GetComponent<Player>().Lives);
		Assert.Equal("+1 Lives", Find<Text>("TextOverPlayerMessage").text);
		// Back at four lives the box returns to its full scale, 0.1414635 to four places.
		Assert.Equal(0.1414635f, Box.transform.localScale.x, 4);
	}

	[Fact]
	public void PickupsWaitOutTheCooldownAndTheTutorial() {
		StartRound();
		Run("hit powerUpSpeed", "hit powerUpPoints");
		Assert.NotNull(Find("powerUpPoints"));
		Assert.Equal(7f, PlayerMove.currentSpeed);

		// With this flag the next round runs the tutorial, where pickups are not collected.
		PlayerPrefs.SetString("isTutorialStart", "true");
		Restart("tap", "wait 3", "hit powerUpSpeed");
		Assert.NotNull(Find("powerUpSpeed"));
		Assert.Equal(5f, PlayerMove.currentSpeed);
	}

	[Fact]
	public void PickupsStepTheirAchievements() {
		SignedIn();
		StartRound();
		Colors own = BoxColor;
		// Six rounds of both pickups: the own-colour achievement stops at 5 steps and unlocks, the
		// speed one counts to 6.
		for (int i = 0; i < 6; i++)
			Run("hit powerUp" + names[(int)own], "wait 1.1", "hit powerUpSpeed", "wait 1.1");
		var games = PlayGamesPlatform.Instance;
		Assert.True(games.GetAchievement("ACHIEVEMENT_ID_" + own + "_SPAWN").IsUnlocked);
		Assert.Equal(5, games.GetAchievement("ACHIEVEMENT_ID_" + own + "_SPAWN").CurrentSteps);
		Assert.Equal(6, games.GetAchievement("ACHIEVEMENT_ID_SPEED_SPAWN").CurrentSteps);
	}
}
