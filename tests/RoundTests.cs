/*
 * Checks the flow of a round from the first tap: the tutorial's steps and saved flag, the tap and
 * double-tap controls, score and combo growth, the falling-box spawner, slow motion, and the
 * camera and walls that follow the box. Tests that skip the tutorial call TutorialDone before
 * Start. Tests that check achievements also call SignedIn first. Message reads the tutorial text
 * again on each use.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : SceneTest {

	static string Message => Find<Text>("TutorialMessage").text;

	[Fact]
	public void TutorialAdvancesByTapDoubleTapsAndTimeThenIsSavedAsDone() {
		SignedIn();
		Start("tap", "wait 3");
		Assert.Equal("Tap once to jump", Message);
		// The tutorial runs at a fifth of normal speed.
		Assert.Equal(0.2f, Time.timeScale);
		Run("tap", "wait 3");
		Assert.Equal("Double tap to change the direction of the gravity", Message);
		// A single tap on the double-tap step does not advance it.
		Run("tap", "wait 3");
		Assert.Equal("Double tap to change the direction of the gravity", Message);
		// Two taps 0.2 s apart count as a double tap. Two such pairs, with a wait between them,
		// pass the step.
		Run("tap", "wait 0.2", "tap", "wait 3", "tap", "wait 0.2", "tap", "wait 1");
		Assert.Equal("Dont let your box fall off by gravity!", Message);
		Run("wait 3.6");
		Assert.Equal("Collect some shapes to power up your box!", Message);
		// No score is counted yet, and the flag stays "true" until the tutorial ends.
		Assert.Equal(0, GameManager.score);
		Assert.Equal("true", PlayerPrefs.GetString("isTutorialStart"));
		Run("wait 14");
		Assert.Null(Find("TutorialMessage"));
		Assert.Equal("false", PlayerPrefs.GetString("isTutorialStart"));
		Assert.True(Visible("PauseButton") && Visible("ScoreText"));
		Assert.True(PlayGamesPlatform.Instance.GetAchievement("YOUR_ACHIEVEMENT_ID_3").IsUnlocked);
	}

	[Fact]
	public void TapJumpsAwayFromTheWallAndDoubleTapFlipsGravity() {
		TutorialDone();
		// The first tap starts the round. The tap a second later jumps the box, and before any
		// flip the jump goes left (negative x).
		Start("tap", "wait 1", "tap");
		GameObject box = Find("Player");
		Assert.True(box.GetComponent<Rigidbody2D>().velocity.x < 0);
		// This tap comes right after the jump tap, so together they count as a double tap and turn
		// gravity left.
		Run("tap", "wait 0.1");
		Assert.True(Physics2D.gravity.x < 0);
		Assert.False(PlayerMove.right);
		Assert.False(box.GetComponent<Animator>().GetBool("isRight"));
		Assert.True(Visible("Left"));
		Assert.Null(Find("Right"));
		Run("wait 1.5");
		Assert.False(Visible("Left"));
		// With gravity to the left, the jump now goes right.
		Run("tap");
		Assert.True(box.GetComponent<Rigidbody2D>().velocity.x > 0);
	}

	[Fact]
	public void TapsOverButtonsOrWhilePausedDoNotMoveTheBox() {
		TutorialDone();
		Start("tap", "wait 1", "click PauseButton");
		Rigidbody2D body = Find<Rigidbody2D>("Player");
		Assert.Equal(0, body.velocity.x);
		Assert.Equal(1f, Time.timeScale);
		Run("wait 1", "click PauseButton", "tap");
		Assert.Equal(0, body.velocity.x);
	}

	[Fact]
	public void ScoreGrowsWithTimeTimesComboAndMilestonesComplete() {
		SignedIn();
		TutorialDone();
		Start("tap", "wait 5");
		// At combo 1 the score grows about one point per second. The lower bound allows for the
		// slow start.
		Assert.InRange(GameManager.score, 3.5f, 5f);
		// Two tap-then-landing pairs, 0.6 s apart, build a streak of 2.
		Run("tap", "hit PlatformBlue", "wait 0.6", "tap", "hit PlatformBlue");
		Assert.Equal(2, GameManager.comboStreak);
		Assert.Equal("2x", Find<Text>("ComboText").text);
		float before = GameManager.score;
		// At combo 2, one second adds about 2 points: time times combo.
		Run("wait 1");
		Assert.InRange(GameManager.score - before, 1.9f, 2.1f);
		// Pushing the score past 1000 unlocks one milestone achievement but not the next.
		GameManager.score = 999.9f;
		Run("wait 0.1");
		Assert.True(PlayGamesPlatform.Instance.GetAchievement("YOUR_ACHIEVEMENT_ID_4").IsUnlocked);
		Assert.False(PlayGamesPlatform.Instance.GetAchievement("YOUR_ACHIEVEMENT_ID_5").IsUnlocked);
	}

	[Fact]
	public void FallingBoxesStartAtOneHundredPointsAndStopAtGameOver() {
		TutorialDone();
		Start("tap", "wait 1");
		GameManager.score = 100;
		Assert.Contains("Beware", Run("wait 0.1", "show"));
		// The first shadow box appears between 4.6 and 5.2 s after the warning.
		Run("wait 4.5");
		Assert.Null(Find("ShadowBox(Clone)"));
		Run("wait 0.6");
		Assert.NotNull(Find("ShadowBox(Clone)"));
		GameManager.score = 500;
		Run("wait 5.1");
		Assert.Equal(5f, Find<BoxSpawner>("GameManager").spawnPerBoxDelay);
		// After game over, no new boxes are spawned within 12 s.
		Find<GameManager>("GameManager").GameOver();
		Run("wait 12");
		Assert.Null(Find("ShadowBox(Clone)"));
	}

	[Fact]
	public void SlowMotionEndsTheCameraFollowsAndWallsStayAhead() {
		TutorialDone();
		// Slow motion at the start of a round ends between 0.5 and 1.5 s in.
		Start("tap", "wait 0.5");
		Assert.Equal(0.2f, Time.timeScale);
		Run("wait 1");
		Assert.Equal(1f, Time.timeScale);
		Run("wait 10");
		Transform box = Find("Player").transform, camera = Camera.main.transform;
		Assert.True(box.position.y > 40);
		// The camera sits 4 units above the box, checked to 3 decimals. A wall segment must
		// already exist more than 10 units ahead of the box.
		Assert.Equal(box.position.y + 4, camera.position.y, 3);
		Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "WallSegment(Clone)" && t.position.y > box.position.y + 10);
	}
}
