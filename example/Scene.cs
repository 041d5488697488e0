/*
 * Builds the whole game scene in code: the manager object with its spawners and ad manager, the
 * camera with post-processing, the service objects, the main canvas of UI graphics wired to the
 * manager's handlers, the leaderboard dialog and three prefabs. Make creates a named object with a
 * parent, an active state and a tag. Ui adds a Graphic, optional clips and an optional Button
 * listener on top of that. Scripts and Commands find these objects by name or tag, so renaming one
 * here breaks those lookups. Build ends with Engine.Load and one Engine.Frame, after every object
 * and prefab exists.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code: every object the scripts look up, with their components,
/// inspector values, clips and onClick handlers, and the prefabs they instantiate.
/// </summary>
public static class Scene {

	/// <summary>
	/// Null alphas give a clip that changes no alpha, as the dialog and platform clips do.
	/// </summary>
	static AnimationClip Clip(string name, float length, float? alphaFrom = null, float? alphaTo = null) {
		return new AnimationClip(name, length) { alphaFrom = alphaFrom, alphaTo = alphaTo };
	}

	// The names are reversed: the "FadeIn" clips hide, the "FadeOut" clips show.
	static AnimationClip[] TextClips() => new[] { Clip("FadeInTextAnimation", 0.5f, 1, 0), Clip("FadeOutTextAnimation", 0.5f, 0, 1) };
	static AnimationClip[] ButtonClips() => new[] { Clip("FadeInButtonAnimation", 0.5f, 1, 0), Clip("FadeOutButtonAnimation", 0.5f, 0, 1) };

	/// <summary>
	/// The tag defaults to Untagged, so objects that are looked up by tag (Player, Traps, PowerUp,
	/// MainCamera, Background) pass it explicitly.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged") {
		var o = new GameObject(name) { tag = tag };
		o.transform.parent = parent;
		o.SetActive(active);
		return o;
	}

	/// <summary>A UI object under parent: a Graphic, hidden at alpha 0 when it fades in by its clips.</summary>
	static T Ui<T>(string name, Transform parent, bool visible, AnimationClip[] clips = null, Action onClick = null) where T : Graphic, new() {
		GameObject o = Make(name, parent, visible);
		T graphic = o.AddComponent<T>();
		// Alpha is 0 only for a hidden object that has clips. ScoreText (hidden, TextClips) starts
		// transparent so its showing clip can fade it from 0 to 1. ComboText (hidden, no clips)
		// keeps alpha 1 and appears just by being activated.
		graphic.color = new Color(1, 1, 1, visible || clips == null ? 1 : 0);
		if (clips != null) {
			Animation animation = o.AddComponent<Animation>();
			animation.clips.AddRange(clips);
			// The first clip becomes the default, so for TextClips and ButtonClips the default is
			// the hiding clip.
			animation.clip = clips[0];
		}
		if (onClick != null)
			o.AddComponent<Button>().onClick.AddListener(onClick);
		return graphic;
	}

	/// <summary>
	/// Returns the same Text so a caption can be set inside a chained call.
	/// </summary>
	static Text Label(Text text, string label) {
		text.text = label;
		return text;
	}

	/// <summary>
	/// One sprite per Colors name in enum value order, so index i matches (int)color;
	/// Sprites("Box") gives BoxBLUE, BoxGREEN, BoxPURPLE, BoxWHITE, BoxYELLOW.
	/// </summary>
	static Sprite[] Sprites(string prefix) => Array.ConvertAll(Enum.GetNames(typeof(Colors)), c => new Sprite(prefix + c));

	public static void Build() {
		// Gravity points sideways toward +x and has no vertical part; PlayerMove flips the sign of
		// x on a double tap and supplies the climb itself through velocity.
		Physics2D.gravity = new Vector2(9.81f, 0);

		// First, so its Update sees the faded title before the title's own ColorChange runs.
		GameObject managerObject = Make("GameManager");
		GameManager manager = managerObject.AddComponent<GameManager>();
		managerObject.AddComponent<AudioSource>().Play();
		// The spawners and ad manager sit on the manager's own object, and the chained assignments
		// hand the same references to the manager's fields.
		BoxSpawner boxSpawner = manager.boxSpawner = managerObject.AddComponent<BoxSpawner>();
		WallSpawner wallSpawner = manager.wallSpawner = managerObject.AddComponent<WallSpawner>();
		AdmobManager admobManager = manager.admobManager = managerObject.AddComponent<AdmobManager>();
		admobManager.bannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";

		GameObject cameraObject = Make("Main Camera", tag: "MainCamera");
		cameraObject.transform.position = new Vector3(0, 0, -10);
		cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<CameraMovement>();
		var profile = new PostProcessingProfile();
		profile.vignette.settings = new VignetteModel.Settings { intensity = 0.22f, center = new Vector2(0.5f, 0.5f) };
		cameraObject.AddComponent<PostProcessingBehaviour>().profile = profile;
		// As a child of the camera, the trigger background follows the camera.
		Make("Background", cameraObject.transform, tag: "Background").AddComponent<BoxCollider2D>().isTrigger = true;

		GooglePlayAchievements achievements = Make("GooglePlayAchievements").AddComponent<GooglePlayAchievements>();
		GPlayLeadboard leaderboard = Make("GooglePlayLeaderboard").AddComponent<GPlayLeadboard>();
		// The achievements and the leaderboard share a single selectable sprite object.
		achievements.googlePlayLeaderboardSelectable = leaderboard.googlePlayLeaderboardSelectable = new Sprite("LeaderboardSelectable");
		leaderboard.googlePlayLeaderboardNotSelectable = new Sprite("LeaderboardNotSelectable");
		Make("FacebookApi").AddComponent<FacebookApi>();
		Make("NativeShare").AddComponent<NativeShare>();
		Make("EventSystem").AddComponent<EventSystem>();

		Transform canvas = Make("MainGameCanvas").transform;
		Ui<Text>("GameTitleText", canvas, true, TextClips()).gameObject.AddComponent<ColorChange>().GetComponent<Text>().text = "Title";
		Ui<Text>("TouchToPlayText", canvas, true, TextClips()).text = "Touch to play";
		// The Animator is added to the child found by name, which relies on the canvas holding
		// only one TouchToPlayText.
		canvas.Find("TouchToPlayText").gameObject.AddComponent<Animator>();
		Ui<Text>("HighScoreText", canvas, true, TextClips());
		Ui<Text>("ScoreText", canvas, false, TextClips());
		Ui<Text>("ComboText", canvas, false);
		Ui<Text>("GameOverText", canvas, false, TextClips()).text = "Game Over";
		manager.playerScore = Ui<Text>("PlayerScoreText", canvas, false, TextClips());
		// Label sets the caption, and the manager receives the button's GameObject, not its Text.
		manager.retryButton = Label(Ui<Text>("RetryButton", canvas, false, TextClips(), manager.Retry), "Retry").gameObject;
		manager.giveUpButton = Label(Ui<Text>("GiveUpButton", canvas, false, TextClips(), manager.GiveUp), "Give up").gameObject;
		manager.shareScoreButton = Label(Ui<Text>("ShareScoreButton", canvas, false, TextClips(), manager.ShareScore), "Share score").gameObject;
		Ui<Image>("BlurPanel", canvas, true);
		Ui<Image>("LeaderboardButton", canvas, true, ButtonClips(), manager.showLeaderboardDialog);
		Ui<Image>("SoundButton", canvas, true, ButtonClips(), manager.SoundToggle);
		Ui<Image>("ShareUsButton", canvas, true, ButtonClips(), manager.ShareUs);
		Ui<Image>("RateUsButton", canvas, true, ButtonClips(), manager.RateUs);
		Ui<Image>("AchievementButton", canvas, true, ButtonClips(), achievements.showAchievements);
		Ui<Image>("PauseButton", canvas, false, ButtonClips(), manager.PauseGame);
		Ui<Text>("PauseText", canvas, false, TextClips()).text = "Paused";
		Ui<Text>("ResumeButton", canvas, false, TextClips(), manager.Continue).text = "Resume";
		Ui<Text>("RetryButtonAgain", canvas, false, TextClips(), manager.RetryAgain).text = "Retry";
		Ui<Text>("GiveUpAgainButton", canvas, false, TextClips(), manager.GiveUpAgain).text = "Give up";
		// The tutorial message has only a showing clip (alpha 0 to 1) and, being hidden with
		// clips, starts at alpha 0.
		manager.tutorialMessage = Ui<Text>("TutorialMessage", canvas, false, new[] { Clip("TutorialMessageAnimation", 0.5f, 0, 1) });
		manager.progressBar = Ui<Image>("ShieldBar", canvas, false);
		// The caption is made visible but sits under the inactive bar, so it appears only once the
		// bar is activated.
		manager.progressBarDurationText = Ui<Text>("ShieldBarText", manager.progressBar.transform, true);
		manager.textOverPlayerMessage = Ui<Text>("TextOverPlayerMessage", canvas, true).gameObject.AddComponent<TextOverPlayerMessage>();
		// Each indicator gets a 0.25 s showing clip as its default plus the hiding button clip;
		// the names Left and Right are the strings PlayerMove passes to DisplayGravityIndicator.
		manager.gravityLeftIndicator = Ui<Image>("Left", canvas, false, new[] { Clip("GravityIndicatorAnimation", 0.25f, 0, 1), ButtonClips()[0] }).gameObject;
		manager.gravityRightIndicator = Ui<Image>("Right", canvas, false, new[] { Clip("GravityIndicatorAnimation", 0.25f, 0, 1), ButtonClips()[0] }).gameObject;
		manager.soundOnIcon = new Sprite("SoundOn");
		manager.soundOffIcon = new Sprite("SoundOff");

		GameObject dialog = Make("LeaderboardDialog");
		// Neither dialog clip changes alpha, and no default clip is set here.
		dialog.AddComponent<Animation>().clips.AddRange(new[] { Clip("DialogDropDownAnimation", 0.5f), Clip("DialogFlyUpAnimation", 0.5f) });
		// The inner call makes the sign-in button under the dialog, and the outer one puts its
		// caption beneath it as SignInOutGooglePlayText, which Commands reads by name.
		Ui<Text>("SignInOutGooglePlayText", Ui<Image>("SignInOutGooglePlay", dialog.transform, true, null, leaderboard.LoginLogOut).transform, true).text = "Sign in";
		// The leaderboard button starts out not interactable, and the Google Play icon below
		// starts with the not-selectable sprite.
		Ui<Image>("ShowLeaderBoardGooglePlay", dialog.transform, true, null, leaderboard.showLeaderboard).GetComponent<Button>().interactable = false;
		Ui<Image>("GooglePlayIcon", dialog.transform, true).sprite = leaderboard.googlePlayLeaderboardNotSelectable;
		Ui<Image>("CloseLeaderboardButton", dialog.transform, true, null, manager.hideLeaderboardDialog);

		manager.playerPrefab = PlayerPrefab();
		wallSpawner.wallPrefabs = new[] { WallSegmentPrefab() };
		boxSpawner.boxPrefabs = new[] { ShadowBoxPrefab() };

		Engine.Load();
		Engine.Frame();
	}

	static GameObject PlayerPrefab() {
		GameObject player = Make("Player", tag: "Player");
		player.transform.localScale = new Vector3(0.1414635F, 0.1511231F, 1f);
		player.AddComponent<SpriteRenderer>();
		player.AddComponent<GameColor>();
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<BoxCollider2D>();
		player.AddComponent<Animator>();
		player.AddComponent<PlayerMove>();
		player.AddComponent<Player>();
		HitPowerUp hitPowerUp = player.AddComponent<HitPowerUp>();
		// Both arrays are in Colors order, as Sprites builds them.
		hitPowerUp.boxColors = Sprites("Box");
		hitPowerUp.boxShieldsColor = Sprites("ShieldedBox");
		player.AddComponent<HitBottomPlatform>();
		player.AddComponent<OnTrapHit>();
		Engine.Prefab(player);
		return player;
	}

	/// <summary>A platform of each colour, a trap and each pickup, stacked along the walls.</summary>
	static GameObject WallSegmentPrefab() {
		GameObject segment = Make("WallSegment");
		Sprite[] platformSprites = Sprites("Platform"), highlightSprites = Sprites("HighlightedPlatform");
		foreach (Colors color in Enum.GetValues(typeof(Colors))) {
			int i = (int)color;
			// The first letter is kept and the rest lowered, so BLUE gives PlatformBlue and PURPLE
			// gives PlatformPurple.
			GameObject platform = Make("Platform" + color.ToString()[0] + color.ToString().Substring(1).ToLower(), segment.transform);
			// Platforms alternate sides and rise 2 units per colour: BLUE (0) sits at (-2, 0),
			// GREEN (1) at (2, 2), PURPLE (2) at (-2, 4), WHITE (3) at (2, 6) and YELLOW (4) at
			// (-2, 8).
			platform.transform.localPosition = new Vector3(i % 2 == 0 ? -2 : 2, i * 2, 0);
			SpriteRenderer renderer = platform.AddComponent<SpriteRenderer>();
			renderer.sprite = platformSprites[i];
			// Each platform starts undrawn, and its reveal clip fires enableCollider at its last
			// moment, 0.5 s.
			renderer.enabled = false;
			platform.AddComponent<GameColor>().color = color;
			platform.AddComponent<BoxCollider2D>();
			AnimationClip reveal = Clip("PlatformRevealAnimation", 0.5f);
			reveal.events.Add((0.5f, "enableCollider"));
			Animation animation = platform.AddComponent<Animation>();
			animation.clips.Add(reveal);
			animation.clip = reveal;
			platform.AddComponent<HighLightPlatform>().highLightColorSprite = highlightSprites[i];
			platform.AddComponent<OnAnimatePlatform>().animationDelayRange = new Vector2(1, 2);
			Make("BottomCollider", platform.transform).AddComponent<BoxCollider2D>().isTrigger = true;
		}
		Make("Trap", segment.transform, tag: "Traps").AddComponent<BoxCollider2D>().isTrigger = true;
		// All nine pickups carry the PowerUp tag and a trigger; only the four found below also get
		// a behaviour script, so the colour pickups have sprite and trigger alone.
		foreach (string name in new[] { "powerUpBlue", "powerUpGreen", "powerUpPurple", "powerUpWhite", "powerUpYellow", "powerUpSpeed", "powerUpPoints", "powerUpLives", "powerUpShield" }) {
			GameObject pickup = Make(name, segment.transform, tag: "PowerUp");
			pickup.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
			pickup.AddComponent<BoxCollider2D>().isTrigger = true;
		}
		// These lookups rely on the names in the array above.
		segment.transform.Find("powerUpSpeed").gameObject.AddComponent<PowerUpSpeed>();
		segment.transform.Find("powerUpPoints").gameObject.AddComponent<PowerUpPoints>();
		segment.transform.Find("powerUpLives").gameObject.AddComponent<PowerUpLives>();
		segment.transform.Find("powerUpShield").gameObject.AddComponent<PowerUpShield>();
		Engine.Prefab(segment);
		return segment;
	}

	static GameObject ShadowBoxPrefab() {
		GameObject box = Make("ShadowBox");
		box.AddComponent<SpriteRenderer>().sprite = new Sprite("ShadowBox");
		box.AddComponent<BoxCollider2D>();
		box.AddComponent<Rigidbody2D>();
		box.AddComponent<OnHitBoxShadow>();
		// Two of its scripts can destroy it on their own: FallingBoxesLifetime once its lifetime
		// has passed, and DestroyOnFall once it is below the camera's view.
		box.AddComponent<FallingBoxesLifetime>();
		box.AddComponent<DestroyOnFall>();
		Engine.Prefab(box);
		return box;
	}
}
