/*
 * Drives a started round with scripted hits, taps and waits, and checks what platforms, traps, the
 * shield and falling shadow boxes do to the box, the score, achievements and the camera's
 * vignette. Most tests begin with StartRound, so the tutorial is marked done and spawning is
 * already running. Tests that check achievement steps call SignedIn first. Player and Vignette
 * look up live scene state again on each use. ShadowBox places a spawner prefab so that a hit can
 * then be sent to it by its clone name.
 */
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class PlatformTests : SceneTest {

	static Player Player => Box.GetComponent<Player>();
	static VignetteModel.Settings Vignette => Camera.main.GetComponent<PostProcessingBehaviour>().profile.vignette.settings;

	/// <summary>
	/// Places the spawner's first box prefab 4 units above and 10 in front of the camera. The tests
	/// then hit it as ShadowBox(Clone).
	/// </summary>
	static GameObject ShadowBox() => Object.Instantiate(Find<BoxSpawner>("GameManager").boxPrefabs[0], Camera.main.transform.position + new Vector3(0, 4, 10), Quaternion.identity);

	[Fact]
	public void PlatformRevealsOnceAfterADelayWithItsColliderOffDuringTheClip() {
		StartRound();
		GameObject platform = Find("PlatformBlue");
		// The first hit starts the reveal. Its printed output is kept, so the final count of
		// "called" covers both hits.
		string output = Run("hit PlatformBlue Background", "wait 0.95");
		Assert.False(platform.GetComponent<SpriteRenderer>().enabled);
		// Polls in steps of about one frame until the sprite shows, for at most 130 steps (about
		// 2.1 s). This keeps the check from depending on the exact delay.
		for (int i = 0; i < 130 && !platform.GetComponent<SpriteRenderer>().enabled; i++)
			Run("wait 0.016");
		Assert.True(platform.GetComponent<SpriteRenderer>().enabled);
		Assert.False(platform.GetComponent<Collider2D>().enabled);
		// While the clip plays, the collider is off, so a hit reports no contact.
		Assert.Contains("no contact", Run("hit PlatformBlue"));
		Run("wait 0.6");
		Assert.True(platform.GetComponent<Collider2D>().enabled);
		// A second hit after the reveal must not start it again: across both runs the word appears
		// only once.
		output += Run("hit PlatformBlue Background", "wait 3.5");
		Assert.Single(Regex.Matches(output, "called"));
		Assert.True(platform.GetComponent<Collider2D>().enabled);
	}

	[Fact]
	public void LandingOnItsOwnColourHighlightsThePlatformOnce() {
		SignedIn();
		StartRound();
		Colors own = BoxColor;
		// The other platform is the next colour in Colors order, wrapping after the fifth. For
		// White (3) it is Yellow (4); for Yellow (4) it is Blue (0).
		string ownName = "Platform" + names[(int)own], otherName = "Platform" + names[((int)own + 1) % 5];
		// The own platform is hit twice, yet the achievement gains a single step.
		Run("hit " + ownName, "hit " + ownName, "hit " + otherName);
		Assert.Equal("HighlightedPlatform" + own, Find<SpriteRenderer>(ownName).sprite.name);
		Assert.Equal("Platform" + (Colors)(((int)own + 1) % 5), Find<SpriteRenderer>(otherName).sprite.name);
		Assert.Equal(1, PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_" + own + "_PLATFORM").CurrentSteps);
	}

	[Fact]
	public void NoHighlightInTheTutorial() {
		// Without TutorialDone, the first tap starts the tutorial, so the own-colour hit must
		// leave the sprite plain.
		Start("tap", "wait 3");
		Colors own = BoxColor;
		Run("hit Platform" + names[(int)own]);
		Assert.Equal("Platform" + own, Find<SpriteRenderer>("Platform" + names[(int)own]).sprite.name);
	}

	[Fact]
	public void HazardsCostALifeThenBriefInvincibilityAndEndTheRoundAtNoLives() {
		StartRound();
		// A tap followed by a platform landing makes a streak of 1.
		Run("tap", "hit PlatformBlue");
		Assert.Equal(1, GameManager.comboStreak);
		// The first hazard takes a life and resets the combo. The second comes during the
		// invincibility that follows and is ignored, so 4 lives drop to 3.
		Run("hit BottomCollider", "hit Trap");
		Assert.Equal(3, Player.Lives);
		Assert.Equal(0, GameManager.comboStreak);
		Assert.Equal(2f, PlayerMove.currentSpeed);
		Assert.True(Box.transform.localScale.x < 0.14f);
		// Each 2.1 s wait outlasts the invincibility, so three more hits take the lives to 0
		// without ending the round.
		Run("wait 2.1", "hit Trap", "wait 2.1", "hit BottomCollider", "wait 2.1", "hit Trap", "wait 2.1");
		Assert.Equal(0, Player.Lives);
		Assert.True(GameManager.isGameStarted);
		// Only a hit with no lives left ends the round.
		Run("hit Trap");
		Assert.True(GameManager.isGameOver);
	}

	[Fact]
	public void ShieldAndTutorialProtectFromHazards() {
		StartRound();
		Run("hit powerUpShield", "hit BottomCollider", "hit Trap");
		Assert.Equal(4, Player.Lives);
		// Restart keeps PlayerPrefs, so this flag makes the next tap start the tutorial, where
		// hazards also cost nothing.
		PlayerPrefs.SetString("isTutorialStart", "true");
		Restart("tap", "wait 3", "hit BottomCollider", "hit Trap");
		Assert.Equal(4, Player.Lives);
	}

	[Fact]
	public void ShadowBoxDarkensAroundTheBoxThenEasesBack() {
		SignedIn();
		StartRound();
		GameObject first = ShadowBox();
		Run("hit ShadowBox(Clone)", "wait 1");
		Assert.False(first.GetComponent<SpriteRenderer>().enabled);
		Assert.True(Vignette.intensity > 0.9f && Vignette.center.y < 0.15f);
		Assert.Equal(1, PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_HIT_BOX_SHADOW").CurrentSteps);
		// Half a second later the profile is still the same reference: the effect changes that
		// profile's settings rather than swapping it.
		PostProcessingProfile copy = Camera.main.GetComponent<PostProcessingBehaviour>().profile;
		Run("wait 0.5");
		Assert.Same(copy, Camera.main.GetComponent<PostProcessingBehaviour>().profile);
		Run("wait 2");
		Assert.True(Vignette.intensity > 0.22f && Vignette.intensity < 0.9f);
		Run("wait 1");
		// Unity's == reports a destroyed object as null. This checks that the box is gone about
		// 4.5 s after its hit.
		Assert.True(first == null);
		Assert.Equal(0.22f, Vignette.intensity, 1);

		GameObject second = ShadowBox();
		Run("hit ShadowBox(Clone)", "wait 1");
		GameObject third = ShadowBox();
		// A hit while an earlier effect runs removes the earlier box early, here 1.1 s after its
		// own hit, and the newest box stays.
		Run("hit ShadowBox(Clone)", "wait 0.1");
		Assert.True(second == null);
		Assert.True(third != null);
		// With the box moving right, the centre eases back from the right of the middle.
		Run("tap", "wait 0.2", "tap", "wait 0.6", "tap");
		GameObject running = Find("currently enabled");
		Run("wait 5");
		Assert.True(running == null);
	}

	[Fact]
	public void ShieldedBoxScoresAShadowBoxWithoutTheEffect() {
		StartRound();
		GameObject shadowBox = ShadowBox();
		Run("hit powerUpShield");
		// Shielded, the shadow box adds 100 points. The range allows up to 1 more for time-based
		// score. The vignette stays at 0.22.
		float before = GameManager.score;
		Run("hit ShadowBox(Clone)");
		Assert.InRange(GameManager.score - before, 100, 101);
		Assert.Equal("+100", Find<UnityEngine.UI.Text>("TextOverPlayerMessage").text);
		Assert.True(shadowBox == null);
		Assert.Equal(0.22f, Vignette.intensity);
	}
}
