/*
 * Checks the title screen before any round starts. At launch it checks the banner ad, the
 * highscore text, the saved sound setting and the cycling title colour. It also checks how a tap
 * on the field differs from a tap on a title button, and that the sound, share and rate buttons
 * work only on the title. Prefs written before Restart stand for an earlier session, since Restart
 * keeps PlayerPrefs.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : SceneTest {

	[Fact]
	public void LaunchShowsBannerHighscoreSavedSoundAndCyclesTitleColour() {
		Start();
		Assert.True(Find<AdmobManager>("GameManager").bottomBannerView.isShown);
		// With no saved score, the highscore text is absent.
		Assert.Null(Find("HighScoreText"));
		Color before = Find<Text>("GameTitleText").color;
		Run("wait 2");
		Assert.NotEqual(before.g, Find<Text>("GameTitleText").color.g);

		// With a saved score and play count, the next start shows the highscore. Saving sound as
		// "false" mutes the audio.
		PlayerPrefs.SetInt("PlayerScore", 7);
		PlayerPrefs.SetInt("PlayCount", 1);
		PlayerPrefs.SetString("toggleSound", "false");
		Restart();
		Assert.Equal("Highscore: 7", Find<Text>("HighScoreText").text);
		Assert.Equal("SoundOff", Find<Image>("SoundButton").sprite.name);
		Assert.Equal(0, Find<AudioSource>("GameManager").volume);
	}

	[Fact]
	public void TapOnTheFieldStartsARoundWithTheTutorialFirst() {
		Start("tap");
		GameObject box = Find("Player");
		// The box's sprite name matches its colour.
		Assert.Equal("Box" + box.GetComponent<GameColor>().color, box.GetComponent<SpriteRenderer>().sprite.name);
		// The title animates away and is removed within 3 s. The tutorial then shows and the score
		// stays hidden.
		Assert.True(Find<Animation>("GameTitleText").isPlaying);
		Run("wait 3");
		Assert.Null(Find("GameTitleText"));
		Assert.Equal("Tap once to jump", Find<Text>("TutorialMessage").text);
		Assert.Null(Find("ScoreText"));
	}

	[Fact]
	public void TapAfterTheTutorialShowsTheScore() {
		TutorialDone();
		Start("tap", "wait 1");
		Assert.True(Visible("ScoreText"));
		Assert.Null(Find("TutorialMessage"));
	}

	[Fact]
	public void TapOnATitleButtonStartsNothing() {
		// A click on a title button is not a tap on the field, so no round starts.
		Start("click SoundButton", "wait 1");
		Assert.Null(Find("Player"));
		Assert.False(GameManager.isGameStarted);
	}

	[Fact]
	public void SoundToggleIsSavedAndIgnoredDuringARound() {
		Start("click SoundButton");
		Assert.Equal("SoundOff", Find<Image>("SoundButton").sprite.name);
		Assert.Equal(0, Find<AudioSource>("GameManager").volume);
		Restart();
		Assert.Equal("SoundOff", Find<Image>("SoundButton").sprite.name);
		Run("click SoundButton");
		Assert.Equal(1, Find<AudioSource>("GameManager").volume);
		// Once a tap starts a round, the sound button no longer toggles.
		Run("tap", "click SoundButton");
		Assert.Equal(1, Find<AudioSource>("GameManager").volume);
	}

	[Fact]
	public void ShareUsAndRateUsWorkOnlyOnTheTitle() {
		Start();
		Assert.Contains("[share] screenshot with text", Run("click ShareUsButton"));
		Assert.Contains("[open url] https://play.google.com/store/apps/details?id=", Run("click RateUsButton"));
		// During a round, share and rate print nothing.
		string during = Run("tap", "click ShareUsButton", "click RateUsButton");
		Assert.DoesNotContain("[share]", during);
		Assert.DoesNotContain("[open url]", during);
	}

	[Fact]
	public void EscapeQuits() {
		Start("key escape");
		Assert.True(Engine.HasQuit);
	}
}
