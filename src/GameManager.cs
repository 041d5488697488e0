/*
 * Runs one scene of a tap-to-jump game: it shows the title screen, starts, pauses, retries and
 * ends runs, scores them and publishes results. Awake caches the canvas children, their Animation,
 * Image and Text components, and the shared statics. Start applies the saved sound setting. Update
 * then polls every frame: it deactivates UI elements whose fade has finished, drives the tutorial
 * or the score and spawn speed during a run, and starts a run on a tap that misses the menu
 * buttons. The flags isGameStarted, isGameOver, isAllowedToPause and isDialogShow, plus the
 * private canRetry, canRetryAgain and canGiveUp, gate which of the public button handlers may act
 * at any moment. Score, combo and the game-state flags are static, so other components read and
 * change them directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The class relies on Unity to call Awake, then Start, then Update each frame. The public methods
/// are meant as button and event targets.
/// </summary>
public class GameManager : MonoBehaviour {
    /// <summary>
    /// Multiplier for score gain in UpdateScore. Zero means no combo: points then grow at the plain
    /// one per second and the combo text is hidden.
    /// </summary>
    public static int comboStreak = 0;
    /// <summary>
    /// Kept as a float because UpdateScore adds a fraction of a second each frame. It is truncated
    /// to int wherever it is stored, posted or shared.
    /// </summary>
    public static float score = 0;
    /// <summary>
    /// Zeroed by Reset together with the other per-run counters.
    /// </summary>
    public static int jumpAirCombo = 0;
    /// <summary>
    /// Set while the leaderboard dialog is down. Sharing, rating, starting a run and showing the
    /// high-score text all check it first.
    /// </summary>
    public static bool isDialogShow = false;

    /// <summary>
    /// Time.time of the previous tutorial tap. The double-tap check in Update measures from this
    /// value.
    /// </summary>
    private float   lastTapTime;
  
    public GameObject   playerPrefab,
                        retryButton,
                        giveUpButton,
                        shareScoreButton;

    public Sprite soundOnIcon;
    public Sprite soundOffIcon;

    public Image    progressBar;
    public Text     progressBarDurationText;

    public GameObject	bugReportDialog;
    public GameObject	messageDialog;
    public Text			messageText;

    public Text			tutorialMessage,
                        playerScore;

    public GameObject	gravityLeftIndicator,
						gravityRightIndicator;

    private GameObject	playerObject;

    public GameObject	gameTitle,
						welcomeMessage;

    /// <summary>
    /// Names of UI objects whose taps must not start a run. checkUI matches raycast hits against
    /// these names.
    /// </summary>
    private static List<string> uiGameObjects = new List<string>()
    {
        "PauseButton",
        "LeaderboardButton",
        "SoundButton",
        "BugButton",
        "BugReportDialog",
        "PauseText",
		"ShareUsButton",
		"RateUsButton",
        "AchievementButton"
    };

    /// <summary>
    /// Taken from this object's AudioSource. Muting sets its volume to 0 instead of stopping
    /// playback.
    /// </summary>
    public static AudioSource gameMusic;

    /// <summary>
    /// isGameStarted is true only during a run. isGameOver is true from GameOver until a retry or
    /// give-up. Both false means the title screen.
    /// </summary>
    public static bool isGameOver,
                       isGameStarted;

    /// <summary>
    /// Only PauseGame reads this. It is true only while a run is live, so pausing is refused on the
    /// title and game-over screens.
    /// </summary>
    private static bool isAllowedToPause;

    private bool    isSoundOn;

    private static GameObject	canvas;

    private static Text	scoreText,
                        gameOverText,
                        comboText,
                        highScoreText;

    private static Player player;

    public BoxSpawner   boxSpawner;
    public WallSpawner  wallSpawner;
    public AdmobManager admobManager;

    private static GooglePlayAchievements googlePlayAchievements;

    private HitPowerUp  hitPowerUp;

    /// <summary>
    /// The single coroutine instance created in Awake. Because StartCoroutine and StopCoroutine are
    /// always given this same enumerator, a restart resumes its endless loop instead of building a
    /// new one.
    /// </summary>
    private IEnumerator resetMoveVar;

    private AudioSource gameSound;

    /// <summary>
    /// doubleTapTime is the largest gap in seconds between two taps that still counts as a double
    /// tap. currentTimeScale holds the time scale saved by PauseGame. currentMessageTime adds up
    /// the seconds the current timed tutorial message has been fully shown.
    /// </summary>
    private float doubleTapTime = 0.5f,
                  currentTimeScale,
                  currentMessageTime;

    /// <summary>
    /// Index into tutorialMessages. A value equal to the array length means the tutorial is
    /// finished.
    /// </summary>
    private int     currentMessage;

    /// <summary>
    /// Messages 0 to 2 advance on the player's taps, and the rest advance on a timer. Update steps
    /// through them in order.
    /// </summary>
    private string[]    tutorialMessages = {
        "Tap once to jump",
        "Double tap to change the direction of the gravity",
        "Double tap again to change the gravity",
        "Dont let your box fall off by gravity!",
        "Collect some shapes to power up your box!",
        "Beware of hazardous side bottom platforms!",
        "Dont jump too longer",
        "Survive until you can!"
    };

    /// <summary>
    /// Seconds each timed tutorial message (index 3 and up) stays up before the next one plays.
    /// </summary>
    private float messageAfterDelay = 3;

    public TextOverPlayerMessage textOverPlayerMessage;

    /// <summary>
    /// Looks only at direct children. GetComponentInChildren returns the parent's own Transform
    /// first, and enumerating a Transform yields its immediate children. Returns the first child
    /// with an exact name match, or null if none matches.
    /// </summary>
    public static GameObject findObject(GameObject parent, string name)
    {
        foreach (Transform t in parent.transform.GetComponentInChildren<Transform>())
        {
            if (t.gameObject.name == name)
                return t.gameObject;
        }

        return null;
    }

    private Animator    touchToPlayAnimator;

    /// <summary>
    /// Fade clips for each toggled UI element. Update pairs each one with the element's alpha to
    /// deactivate the element once the fade has finished at zero alpha.
    /// </summary>
    private Animation   gameOverTextAnimation,
                        playerScoreAnimation,
                        retryButtonAnimation,
                        giveUpButtonAnimation,
                        shareScoreButtonAnimation,
                        leaderboardButtonAnimation,
                        pauseButtonAnimation,
                        gameTitleAnimation,
                        soundButtonAnimation,
                        shareUsButtonAnimation,
                        rateUsButtonAnimation,
                        achievementButtonAnimation,
                        highScoreTextAnimation,
                        touchToPlayTextAnimation,
                        scoreTextAnimation;

	private Image   leaderboardButtonImage,
                    pauseButtonImage,
                    soundButtonImage,
                    shareUsButtonImage,
                    rateUsButtonImage,
                    achievementButtonImage;

    private GameObject  leaderboardButtonGameObject,
                        pauseButtonGameObject,
                        soundButtonGameObject,
                        gameTitleGameObject,
                        shareUsButtonGameObject,
                        rateUsButtonGameObject,
                        achievementButtonGameObject,
                        highScoreTextGameObject,
                        blurPanelGameObject;
	
    private Text    retryButtonText,
					giveUpButtonText,
					shareScoreButtonText,
					gameTitleText;

	private GameObject	pauseTextGameObject,
							resumeButtonGameObject,
							retryButtonAgainGameObject,
							giveUpButtonAgainGameObject;
	
	private Animation	pauseTextAnimation,
						resumeButtonAnimation,
						retryButtonAgainAnimation,
						giveUpButtonAgainAnimation;

	private Text    pauseTextText,
					resumeButtonText,
					retryButtonAgainText,
					giveUpButtonAgainText;

	/// <summary>
	/// canRetry is cleared by GiveUp and set again by GameOver. canRetryAgain and canGiveUp are set
	/// by PauseGame; RetryAgain clears canRetryAgain and GiveUpAgain clears canGiveUp. This way
	/// each pause-menu action fires once per pause.
	/// </summary>
	private bool	canRetryAgain = true,
					canGiveUp = true,
					canRetry = true;

    /// <summary>
    /// Runs once per finished run, from GameOver. It counts the play, pushes the truncated score to
    /// Facebook and the Google Play leaderboard when signed in, and records the local best.
    /// </summary>
    private void UpdateHighScore() {
        PlayerPrefs.SetInt("PlayCount", PlayerPrefs.GetInt("PlayCount") + 1);

        if (FB.IsLoggedIn && FB.IsInitialized)
            updateFacebookScore((int)score);

        if (Social.localUser.authenticated)
            GameObject.Find("GooglePlayLeaderboard").GetComponent<GPlayLeadboard>().postScore((int)score);

        // IsScoreSame is read by DisplayHighscore to choose between "New Highscore" and
        // "Highscore". For example, a stored best of 120 and a score of 150.7 store 150 and set
        // the flag to "false".
        if (score > PlayerPrefs.GetInt("PlayerScore"))
        {
            PlayerPrefs.SetString("IsScoreSame", "false");
            PlayerPrefs.SetInt("PlayerScore", (int)score);
        } else {
            PlayerPrefs.SetString("IsScoreSame", "true");
        }
    }

    /// <summary>
    /// Reads the player's current Facebook score and posts the new one only if it is higher, or if
    /// no score exists yet. On an error the whole request is issued again from inside the callback,
    /// at most three more times.
    /// </summary>
    private void updateFacebookScore(int score, int retries = 3)
    {
        GameObject.Find("FacebookApi").GetComponent<FacebookApi>().getPlayerScore((getPlayerScoreResponse) =>
        {
            if (getPlayerScoreResponse.Error == null)
            {
                // The response's "data" entry is a list. Its first element, when present, holds
                // the player's stored score.
                var retrievedData = getPlayerScoreResponse.ResultDictionary["data"] as List<object>;

                // An empty list means no Facebook score exists yet, so the new score is posted
                // without comparing.
                if (retrievedData.Count > 0)
                {
                    var data = retrievedData[0] as Dictionary<string, object>;
                    int facebookScore = Convert.ToInt32(data["score"]);

                    if (score > facebookScore)
                    {
                        GameObject.Find("FacebookApi").GetComponent<FacebookApi>().postPlayerScore(score);
                    }
                } else {
                    GameObject.Find("FacebookApi").GetComponent<FacebookApi>().postPlayerScore(score);
                }
            } else {
                Debug.Log("error::updateFacebookScore: " + getPlayerScoreResponse.Error);
                // The retry goes through the full read-then-post request again. A retries value of
                // 0 stops the chain.
                if (retries > 0)
                    updateFacebookScore(score, retries - 1);
            }
        });
    }

    /// <summary>
    /// Refreshes the title-screen high-score text from PlayerPrefs. checkSaveData runs first so all
    /// three keys exist before they are read.
    /// </summary>
    private void DisplayHighscore()
    {
        checkSaveData();

        int highScore           = PlayerPrefs.GetInt("PlayerScore"),
            playCount           = PlayerPrefs.GetInt("PlayCount");

        // An empty flag, as written by checkSaveData before any run has finished, is read as
        // false.
        bool isScoreSame = PlayerPrefs.GetString("IsScoreSame") != string.Empty ? Convert.ToBoolean(PlayerPrefs.GetString("IsScoreSame")) : false;

        // The first play always says "Highscore". After that, the text says "New Highscore" when
        // the last run raised the best.
        highScoreText.text = (playCount == 1) ? "Highscore: " + highScore : (!isScoreSame) ? "New Highscore: " + highScore : "Highscore: " + highScore;
        // The text stays hidden while the best is 0, which covers a fresh install.
        highScoreText.gameObject.SetActive((highScore >= 1));
    }

    /// <summary>
    /// Update calls this every frame while an early tutorial message is shown. The equality check
    /// stops the physics step from being divided again each frame.
    /// </summary>
    public static void TimeSlow()
    {
        if (Time.timeScale != 0.2F)
        {
            Time.timeScale = 0.2F;
            // fixedDeltaTime is measured in scaled time, so dividing it by the same factor of 5
            // keeps physics stepping as often in real time. For example, 0.009 becomes 0.0018.
            Time.fixedDeltaTime /= 5f;
        }
    }

    /// <summary>
    /// Sets fixedDeltaTime to the fixed 0.009 instead of multiplying it back. Any earlier number of
    /// TimeSlow calls is undone in one step.
    /// </summary>
    public static void TimeRegular()
    {
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.009F;
    }
    
    /// <summary>
    /// Runs after Awake, so the cached UI references that toggleSound and DisplayHighscore use are
    /// already filled.
    /// </summary>
    void Start() {
        admobManager.bottomBannerView.Show();
        DisplayHighscore();

        // Default settings are written only on first launch. Later launches keep the saved values.
        if (!PlayerPrefs.HasKey("toggleSound")) {
            PlayerPrefs.SetString("toggleSound", "true");
        }

        if (!PlayerPrefs.HasKey("isTutorialStart")) {
            PlayerPrefs.SetString("isTutorialStart", "true");
        }

        // SoundToggle saves bool.ToString() output such as "True". Convert.ToBoolean reads it
        // without regard to case.
        isSoundOn = Convert.ToBoolean(PlayerPrefs.GetString("toggleSound"));
        toggleSound(isSoundOn);

        isGameOver = false;
        isGameStarted = false;
        isAllowedToPause = false;
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the index always fits boxColors.
    /// The same index is cast to Colors, so the enum order must match the sprite array order.
    /// </summary>
    private void randomBoxColor() {
        int colorIndex = UnityEngine.Random.Range(0, hitPowerUp.boxColors.Length);

        playerObject.GetComponent<GameColor>().color = (Colors)colorIndex;
        playerObject.GetComponent<SpriteRenderer>().sprite = hitPowerUp.boxColors[colorIndex];
    }

    /// <summary>
    /// Places the player 4 units below the camera's centre. A player already in the scene is reset
    /// for reuse; otherwise one is created from the prefab and wired to the scene components.
    /// </summary>
    private void spawnPlayer() {
        CameraMovement cameraMovement = Camera.main.GetComponent<CameraMovement>();

        Vector3 spawnPosition = new Vector3(cameraMovement.transform.position.x, cameraMovement.transform.position.y - 4f, 0);

        if (playerObject != null) {
            // Horizontal gravity is made to point right, matching the player facing right below.
            if (Physics2D.gravity.x < 0.0f)
                Physics2D.gravity = new Vector2(-Physics2D.gravity.x, Physics2D.gravity.y);

            randomBoxColor();

            playerObject.GetComponent<PlayerMove>().isGravityPush = false;
            playerObject.SetActive(true);
            player.stopInvincible();
            PlayerMove.right = true;

            // Clears horizontal speed but keeps vertical speed, so a reused player starts with no
            // sideways drift.
            Vector2 rigidbody2DVelocity = playerObject.GetComponent<Rigidbody2D>().velocity;
            playerObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, rigidbody2DVelocity.y);

            playerObject.GetComponent<Animator>().SetBool("isRight", true);

            PlayerMove.currentSpeed = playerObject.GetComponent<PlayerMove>().StartingSpeed;

            playerObject.transform.position = spawnPosition;

            playerObject.transform.localScale = new Vector3(0.1414635F, 0.1511231F, 1f);
        } else {
            // First spawn. The references below are set once, and later spawns reuse this object.
            playerObject = Instantiate(playerPrefab, spawnPosition, Quaternion.identity);

            HitBottomPlatform       hitBottomPlatform = playerObject.GetComponent<HitBottomPlatform>();
            OnTrapHit               onTrapHit = playerObject.GetComponent<OnTrapHit>();

            GameManager             gameManager = GetComponent<GameManager>();
            PlayerMove              playerMove = playerObject.GetComponent<PlayerMove>();

            hitPowerUp = playerObject.GetComponent<HitPowerUp>();

            playerObject.name = "Player";

            randomBoxColor();

            player = playerObject.GetComponent<Player>();

            // The camera offset is measured at the moment of spawning. For example, a camera at
            // (2, 10, -10) spawns the player at (2, 6, 0), giving an offset of (0, 4, -10).
            cameraMovement.offset = cameraMovement.transform.position - playerObject.transform.position;
            cameraMovement.target = playerObject.transform;
            cameraMovement.playerMove = playerMove;

            hitBottomPlatform.player = player;
            hitBottomPlatform.gameManager = gameManager;

            playerMove.textOverPlayerMessage = textOverPlayerMessage;

            hitPowerUp.textOverPlayerMessage = textOverPlayerMessage;
            hitPowerUp.player = player;

            onTrapHit.player = player;
            onTrapHit.gameManager = gameManager;

            boxSpawner.textOverPlayerMessage = textOverPlayerMessage;
            wallSpawner.ball = playerObject.transform;
        }
    }

	/// <summary>
	/// Caches every canvas child that later methods touch by name. Update and the handlers then
	/// read these fields each frame instead of searching the scene.
	/// </summary>
	private void Awake() {
        // Only the enumerator is created here. GameOver and GiveUpAgain start it, and the
        // run-starting methods stop it.
        resetMoveVar = resetCameraPosition();

        canvas = GameObject.Find("MainGameCanvas");

        googlePlayAchievements = GameObject.Find("GooglePlayAchievements").GetComponent<GooglePlayAchievements>();

        scoreText = canvas.transform.Find ("ScoreText").gameObject.GetComponent<Text> ();
        gameOverText = canvas.transform.Find("GameOverText").gameObject.GetComponent<Text>();
        comboText = canvas.transform.Find("ComboText").gameObject.GetComponent<Text>();
        highScoreText = canvas.transform.Find("HighScoreText").gameObject.GetComponent<Text>();

        gameMusic = GetComponent<AudioSource>();

        gameOverTextAnimation = gameOverText.gameObject.GetComponent<Animation>();
        playerScoreAnimation = playerScore.gameObject.GetComponent<Animation>();
        retryButtonAnimation = retryButton.gameObject.GetComponent<Animation>();
        giveUpButtonAnimation = giveUpButton.gameObject.GetComponent<Animation>();
        shareScoreButtonAnimation = shareScoreButton.gameObject.GetComponent<Animation>();

        leaderboardButtonGameObject = canvas.transform.FindChild("LeaderboardButton").gameObject;
        pauseButtonGameObject = canvas.transform.FindChild("PauseButton").gameObject;
        soundButtonGameObject = canvas.transform.FindChild("SoundButton").gameObject;
        gameTitleGameObject = canvas.transform.FindChild("GameTitleText").gameObject;
        shareUsButtonGameObject = canvas.transform.FindChild("ShareUsButton").gameObject;
        rateUsButtonGameObject = canvas.transform.FindChild("RateUsButton").gameObject;
        achievementButtonGameObject = canvas.transform.FindChild("AchievementButton").gameObject;
        highScoreTextGameObject = highScoreText.gameObject;
        blurPanelGameObject = canvas.transform.FindChild("BlurPanel").gameObject;

		pauseTextGameObject = canvas.transform.FindChild ("PauseText").gameObject;
		resumeButtonGameObject = canvas.transform.FindChild ("ResumeButton").gameObject;
		retryButtonAgainGameObject = canvas.transform.FindChild ("RetryButtonAgain").gameObject;
		giveUpButtonAgainGameObject = canvas.transform.FindChild ("GiveUpAgainButton").gameObject;

        pauseTextAnimation = pauseTextGameObject.GetComponent<Animation>();
        resumeButtonAnimation = resumeButtonGameObject.GetComponent<Animation>();
        retryButtonAgainAnimation = retryButtonAgainGameObject.GetComponent<Animation>();
        giveUpButtonAgainAnimation = giveUpButtonAgainGameObject.GetComponent<Animation>();

        pauseTextText = pauseTextGameObject.GetComponent<Text>();
        resumeButtonText = resumeButtonGameObject.GetComponent<Text>();
        retryButtonAgainText = retryButtonAgainGameObject.GetComponent<Text>();
        giveUpButtonAgainText = giveUpButtonAgainGameObject.GetComponent<Text>();

        leaderboardButtonAnimation = leaderboardButtonGameObject.GetComponent<Animation>();
        pauseButtonAnimation = pauseButtonGameObject.GetComponent<Animation>();
        gameTitleAnimation = gameTitleGameObject.GetComponent<Animation>();
        soundButtonAnimation = soundButtonGameObject.GetComponent<Animation>();
		shareUsButtonAnimation = shareUsButtonGameObject.GetComponent<Animation>();
        rateUsButtonAnimation = rateUsButtonGameObject.GetComponent<Animation>();
        achievementButtonAnimation = achievementButtonGameObject.GetComponent<Animation>();
        highScoreTextAnimation = highScoreTextGameObject.GetComponent<Animation>();
        touchToPlayTextAnimation = canvas.transform.FindChild("TouchToPlayText").gameObject.GetComponent<Animation>();
        scoreTextAnimation = scoreText.gameObject.GetComponent<Animation>();

        touchToPlayAnimator = touchToPlayTextAnimation.gameObject.GetComponent<Animator>();
        
        leaderboardButtonImage = leaderboardButtonGameObject.GetComponent<Image>();
        pauseButtonImage = pauseButtonGameObject.GetComponent<Image>();
        soundButtonImage = soundButtonGameObject.GetComponent<Image>();
        shareUsButtonImage = shareUsButtonGameObject.GetComponent<Image>();
		rateUsButtonImage = rateUsButtonGameObject.GetComponent<Image>();
		achievementButtonImage = achievementButtonGameObject.GetComponent<Image>();

        retryButtonText = retryButton.GetComponent<Text>();
        giveUpButtonText = giveUpButton.GetComponent<Text>();
        shareScoreButtonText = shareScoreButton.GetComponent<Text>();
        gameTitleText = gameTitleGameObject.GetComponent<Text>();
    }

    /// <summary>
    /// Start writes "true" to this preference on first launch. Update writes "false" once the last
    /// tutorial message has been shown.
    /// </summary>
    public static bool isTutorialStarted()
    {
        return Convert.ToBoolean(PlayerPrefs.GetString("isTutorialStart"));
    }

    /// <summary>
    /// In this class the clips named FadeOut go with showing an element and those named FadeIn go
    /// with hiding it. For example, GameOver shows its panel with FadeOut and Retry hides it with
    /// FadeIn. Here that means the pause button appears while the title and its buttons fade away.
    /// </summary>
    private void InitializeGame()
    {
        spawnPlayer();

        blurPanelGameObject.SetActive(false);

        // During the tutorial the pause button stays hidden. Update shows it when the tutorial
        // ends.
        if (!isTutorialStarted())
        {
            pauseButtonGameObject.SetActive(true);
            pauseButtonAnimation.Play("FadeOutButtonAnimation");
        }

        GameTitleButtonsFadeInOutAnimation("FadeInButtonAnimation");
        GameTitleFadeInOutAnimation("FadeInTextAnimation");
    }

	/// <summary>
	/// Called from Update on a tap on the title screen.
	/// </summary>
	private void StartGame()
    {
        // Stops the camera from drifting back toward x = 0 so that it can follow the new player.
        StopCoroutine(resetMoveVar);

        isGameOver = false;
        isGameStarted = true;
        isAllowedToPause = true;

        admobManager.bottomBannerView.Hide();

        InitializeGame();

        player.Slow();

        // During the tutorial, the tutorial text appears in the score's place. UpdateScore is also
        // skipped then.
        if (isTutorialStarted())
        {
            displayScore(false);
            tutorialMessage.gameObject.SetActive(true);
            tutorialMessage.GetComponent<Animation>().Play();
        } else {
            displayScore(true);
        }
	}
    
    /// <summary>
    /// Only allowed outside a run. The choice is saved and applied at once.
    /// </summary>
    public void SoundToggle() {
        if (isGameStarted)
            return;

        isSoundOn = !isSoundOn;
        PlayerPrefs.SetString("toggleSound", isSoundOn.ToString());
        toggleSound(isSoundOn);
    }

    private void toggleSound(bool toggleSound) {
        soundButtonImage.sprite = toggleSound ? soundOnIcon : soundOffIcon;
        gameMusic.volume = toggleSound ? 1 : 0;
    }

    /// <summary>
    /// Ignored during a run or while the dialog is already down. The drop-down clip is assigned
    /// before Play because Play with no name plays the current clip.
    /// </summary>
    public void showLeaderboardDialog()
    {
        if (isDialogShow || isGameStarted)
            return;

        GameObject.Find("LeaderboardDialog").GetComponent<Animation>().clip = GameObject.Find("LeaderboardDialog").GetComponent<Animation>().GetClip("DialogDropDownAnimation");
        GameObject.Find("LeaderboardDialog").GetComponent<Animation>().Play();

        isDialogShow = true;
    }

    public void hideLeaderboardDialog()
    {
        GameObject.Find("LeaderboardDialog").GetComponent<Animation>().clip = GameObject.Find("LeaderboardDialog").GetComponent<Animation>().GetClip("DialogFlyUpAnimation");
        GameObject.Find("LeaderboardDialog").GetComponent<Animation>().Play();
        isDialogShow = false;
    }

    /// <summary>
    /// Sharing and rating are ignored during a run or while a dialog is open.
    /// </summary>
    public void ShareUs()
    {
        if (isGameStarted || isDialogShow)
            return;

        GameObject.Find("NativeShare").GetComponent<NativeShare>().ShareScreenshotWithText("Play box rush!");
        
    }

    public void ShareScore()
    {
        if (isGameStarted || isDialogShow)
            return;

        // The score is truncated to an integer for the message.
        GameObject.Find("NativeShare").GetComponent<NativeShare>().ShareText("Check out my score", "My score", "Share your score on", "I got " + (int)score + " points on box rush https://play.google.com/store/apps/details?id=unity.Harmony.BoxRush");
    }

    public void RateUs()
    {
        if (isGameStarted || isDialogShow)
            return;

        Application.OpenURL("https://play.google.com/store/apps/details?id=unity.Harmony.BoxRush");
    }

	private IEnumerator delayCameraMoveDefault(float delayCount)
    {
		Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, new Vector3(0, Camera.main.transform.position.y, Camera.main.transform.position.z), 0.09f);
        yield return new WaitForSeconds(delayCount); 
	}

	/// <summary>
	/// Pause-menu retry, allowed once per pause. Continue runs first to restore the time scale and
	/// music and to enable the player's movement.
	/// </summary>
	public void RetryAgain()
    {
        Debug.Log("retry again");
		if (!canRetryAgain)
			return;

		Continue();

		// The pause elements are turned back on only so they can play the clip that hides them.
		// Update deactivates them once their alpha reaches 0.
		resumeButtonGameObject.SetActive(true);
		retryButtonAgainGameObject.SetActive(true);
		giveUpButtonAgainGameObject.SetActive(true);
		pauseTextGameObject.SetActive(true);

        resumeButtonAnimation.Play("FadeInTextAnimation");
        retryButtonAgainAnimation.Play("FadeInTextAnimation");
        giveUpButtonAgainAnimation.Play("FadeInTextAnimation");
        pauseTextAnimation.Play("FadeInTextAnimation");

        StopCoroutine(resetMoveVar);

		admobManager.bottomBannerView.Hide();

        OnHitBoxShadow.disableShadowEffect();

        // Checks that player exists and is active before disabling the shield.
        if (player != null && player.gameObject.activeSelf)
            PowerUpShield.DisableShield();

        HideShieldDuration();

        Reset();

        spawnPlayer();

        blurPanelGameObject.SetActive(false);

        if (!isTutorialStarted())
        {
            pauseButtonGameObject.SetActive(true);
            pauseButtonAnimation.Play("FadeOutButtonAnimation");
        }

        if (isTutorialStarted())
        {
            displayScore(false);
            tutorialMessage.gameObject.SetActive(true);
            tutorialMessage.GetComponent<Animation>().Play();
        } else {
            displayScore(true);
        }

        player.Slow();

		// Stops further retries from this pause menu until PauseGame sets the flag again.
		canRetryAgain = false;

        isGameOver = false;
        isGameStarted = true;
        isAllowedToPause = true;
	}

	/// <summary>
	/// Game-over retry. It works only after GameOver and before a give-up, because GiveUp clears
	/// canRetry and GameOver sets it.
	/// </summary>
	public void Retry() {
		if (isGameStarted || !canRetry)
			return;

        StopCoroutine(resetMoveVar);

		admobManager.bottomBannerView.Hide();

        if (player.gameObject.activeSelf)
            PowerUpShield.DisableShield();

        OnHitBoxShadow.disableShadowEffect();

        HideShieldDuration();

        Reset();

        spawnPlayer();

        blurPanelGameObject.SetActive(false);

        if (!isTutorialStarted())
        {
            pauseButtonGameObject.SetActive(true);
            pauseButtonAnimation.Play("FadeOutButtonAnimation");
        }

        if (isTutorialStarted())
        {
            displayScore(false);
            tutorialMessage.gameObject.SetActive(true);
            tutorialMessage.GetComponent<Animation>().Play();
        } else {
            displayScore(true);
        }

        // Hides the game-over panel that GameOver showed.
        GameOverFadeInOutAnimation("FadeInTextAnimation");

        player.Slow();

        isGameOver = false;
        isGameStarted = true;
        isAllowedToPause = true;
	}

	/// <summary>
	/// Pause-menu give-up. It requires that PauseGame has run, that no retry has been used since,
	/// and that no give-up has been used since. It returns to the title screen without counting or
	/// posting the run.
	/// </summary>
	public void GiveUpAgain()
    {
		if (!isGameStarted || !canRetryAgain || !canGiveUp)
			return;

        Destroy(player.gameObject);
        Reset();
        DisplayHighscore();

        // The blur and the title elements come back. Their FadeOut clips show them, while the
        // pause menu plays FadeIn to hide.
        blurPanelGameObject.SetActive(true);

        OnHitBoxShadow.disableShadowEffect();

        PowerUpShield.DisableShield();

        HideShieldDuration();

        displayScore(false);

        if (pauseButtonGameObject.activeSelf)
            pauseButtonAnimation.Play("FadeInButtonAnimation");

        boxSpawner.StopSpawn();

        player.resetTimeSpeed();

        gameMusic.Play();

		resumeButtonAnimation.Play("FadeInTextAnimation");
        retryButtonAgainAnimation.Play("FadeInTextAnimation");
        giveUpButtonAgainAnimation.Play("FadeInTextAnimation");
        pauseTextAnimation.Play("FadeInTextAnimation");

        GameTitleFadeInOutAnimation("FadeOutTextAnimation");
        GameTitleButtonsFadeInOutAnimation("FadeOutButtonAnimation");

        highScoreTextGameObject.SetActive(true);

        isGameOver = false;
        isGameStarted = false;
        isAllowedToPause = false;
		canGiveUp = false;

        // Starts, or resumes, the drift of the camera back toward x = 0 for the title screen.
        StartCoroutine(resetMoveVar);
    }

    /// <summary>
    /// Each frame the camera moves a fraction of the way toward x = 0, keeping y and z. At 60 fps,
    /// Time.deltaTime * 2 is about 0.033, so each frame covers about 3.3% of the remaining
    /// distance.
    /// </summary>
    private IEnumerator resetCameraPosition()
    {
        while (true)
        {
            if (Camera.main.transform.position.x == 0)
            {
                StopCoroutine(resetMoveVar);
            }

            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, new Vector3(0, Camera.main.transform.position.y, Camera.main.transform.position.z), Time.deltaTime * 2);

            yield return null;
        }
    }

    /// <summary>
    /// Game-over give-up. It returns to the title screen and clears canRetry so that Retry is
    /// ignored until the next GameOver.
    /// </summary>
    public void GiveUp()
    {
		if (!isGameOver)
			return;

        Reset();
        DisplayHighscore();

		blurPanelGameObject.SetActive (true);

        GameOverFadeInOutAnimation("FadeInTextAnimation");

        GameTitleFadeInOutAnimation("FadeOutTextAnimation");
        GameTitleButtonsFadeInOutAnimation("FadeOutButtonAnimation");

        isGameOver = false;
        isGameStarted = false;
        isAllowedToPause = false;
        canRetry = false;
    }

    /// <summary>
    /// Each button is activated before its clip plays, so a button that Update deactivated can
    /// still fade back in.
    /// </summary>
    public void GameTitleButtonsFadeInOutAnimation(string anim)
    {
        leaderboardButtonGameObject.SetActive(true);
        leaderboardButtonAnimation.Play(anim);

        soundButtonGameObject.SetActive(true);
        soundButtonAnimation.Play(anim);

        shareUsButtonGameObject.SetActive(true);
        shareUsButtonAnimation.Play(anim);

        rateUsButtonGameObject.SetActive(true);
        rateUsButtonAnimation.Play(anim);

        achievementButtonGameObject.SetActive(true);
        achievementButtonAnimation.Play(anim);
    }

    /// <summary>
    /// Whether it is on or off, the high-score text always gets the same clip as the title.
    /// </summary>
    public void GameTitleFadeInOutAnimation(string anim)
    {
        gameTitleGameObject.SetActive(true);
        gameTitleAnimation.Play(anim);

        // During the tutorial the high score stays hidden. Otherwise it is shown only on the title
        // screen with no dialog open.
        if (isTutorialStarted())
            highScoreTextGameObject.SetActive(false);
        else
            highScoreTextGameObject.SetActive((!isGameStarted && !isGameOver && !isDialogShow));
        highScoreTextAnimation.Play(anim);

        // When hiding, the touch-to-play Animator is turned off before the clip plays. When
        // showing, the Animator is turned back on after it.
        if (anim == "FadeInTextAnimation")
        {
            touchToPlayAnimator.enabled = false;
            touchToPlayTextAnimation.Play(anim);
        } else {
            touchToPlayTextAnimation.Play(anim);
            touchToPlayAnimator.enabled = true;
        }
    }

    public void GameOverFadeInOutAnimation(string anim)
    {
        playerScore.gameObject.SetActive(true);
        playerScoreAnimation.Play(anim);

        gameOverText.gameObject.SetActive(true);
        gameOverTextAnimation.Play(anim);

        giveUpButton.gameObject.SetActive(true);
        giveUpButtonAnimation.Play(anim);

        retryButton.gameObject.SetActive(true);
        retryButtonAnimation.Play(anim);

        shareScoreButton.gameObject.SetActive(true);
        shareScoreButtonAnimation.Play(anim);
    }

    /// <summary>
    /// The guard lets this run once per live run. A second call, or a call outside a run, does
    /// nothing.
    /// </summary>
    public void GameOver() {
        if (isGameOver || !isGameStarted)
            return;

        isAllowedToPause = false;
        isGameOver = true;
        isGameStarted = false;
        canRetry = true;

        // Achievements are counted only outside the tutorial. The first achievement is completed,
        // and the second gets its progress increased by 1.
        if (!isTutorialStarted()) {
            if (!googlePlayAchievements.isAchievementComplete("YOUR_ACHIEVEMENT_ID_1"))
                googlePlayAchievements.completeAchievement("YOUR_ACHIEVEMENT_ID_1");

            if (!googlePlayAchievements.isAchievementComplete("YOUR_ACHIEVEMENT_ID_2"))
                googlePlayAchievements.updateAchievementCount("YOUR_ACHIEVEMENT_ID_2", 1);
        }

        admobManager.bottomBannerView.Show();

        UpdateHighScore();

        if (isTutorialStarted())
        {
            tutorialMessage.gameObject.SetActive(false);
        }

        blurPanelGameObject.SetActive(true);

        comboText.gameObject.SetActive(false);

        OnHitBoxShadow.disableShadowEffect();

        PowerUpShield.DisableShield();

        HideShieldDuration();

        // The final score text is copied before the score display is hidden. Reset later clears
        // the score, and this copy is what the game-over panel shows.
        playerScore.text = "Score: " + scoreText.text;

        displayScore(false);

        if (pauseButtonGameObject.activeSelf)
            pauseButtonAnimation.Play("FadeInButtonAnimation");

        // Shows the game-over panel.
        GameOverFadeInOutAnimation("FadeOutTextAnimation");

        boxSpawner.StopSpawn();

        player.resetTimeSpeed();

		StartCoroutine (resetMoveVar);
    }

    /// <summary>
    /// Clears the per-run state without touching the UI. The retry and give-up handlers call it
    /// before respawning or returning to the title.
    /// </summary>
    private void Reset() {
        if (isTutorialStarted())
        {
            currentMessage = 0;
        }

        // First limits horizontal gravity to at most 9.81 in size, then points it right. For
        // example, an x of -12 becomes -9.81 and then 9.81.
        if (Physics2D.gravity.x > 9.81f || Physics2D.gravity.x < -9.81f)
            Physics2D.gravity = new Vector2(Physics2D.gravity.x < 0f ? -9.81f : 9.81f, Physics2D.gravity.y);

		if (Physics2D.gravity.x <= 0.0f)
			Physics2D.gravity = new Vector2(-Physics2D.gravity.x, Physics2D.gravity.y);

        comboText.text = string.Empty;
        player.Lives = 4;
        isGameOver = false;
        score = 0;
        comboStreak = 0;
        jumpAirCombo = 0;
    }

    /// <summary>
    /// Refuses to pause while the game-over text or title is still visible, or while the pause
    /// button is not fully opaque, which rules out pausing during those fades.
    /// </summary>
    public void PauseGame()
    {
		print (scoreText.color.a);
		if (gameOverText.color.a > 0 || gameTitleText.color.a > 0 || pauseButtonImage.color.a != 1)
			return;

        if (isAllowedToPause)
        {
            admobManager.bottomBannerView.Show();

            pauseButtonGameObject.SetActive(false);
			gameMusic.Pause();
            // Turning off PlayerMove stops tap input to the player while the pause menu is open.
            playerObject.GetComponent<PlayerMove>().enabled = false;
			blurPanelGameObject.SetActive (true);

			pauseTextGameObject.SetActive (true);
			retryButtonAgainGameObject.SetActive (true);
			resumeButtonGameObject.SetActive (true);
			giveUpButtonAgainGameObject.SetActive (true);

			// The pause texts are set straight to full alpha so they appear at once, with no fade.
			pauseTextText.color = new Color (pauseTextText.color.r, pauseTextText.color.g, pauseTextText.color.b, 1);
			retryButtonAgainText.color = new Color (retryButtonAgainText.color.r, retryButtonAgainText.color.g, retryButtonAgainText.color.b, 1);
			resumeButtonText.color = new Color (resumeButtonText.color.r, resumeButtonText.color.g, resumeButtonText.color.b, 1);
			giveUpButtonAgainText.color = new Color (giveUpButtonAgainText.color.r, giveUpButtonAgainText.color.g, giveUpButtonAgainText.color.b, 1);

            // The current scale is saved because the tutorial may have slowed time. Continue puts
            // it back exactly.
            currentTimeScale = Time.timeScale;
            Time.timeScale = 0f;

			canRetryAgain = true;
			canGiveUp = true;
        }
    }

    /// <summary>
    /// Continue needs both pause flags to still be set, so it does nothing after a pause-menu retry
    /// or give-up has cleared one of them. RetryAgain calls it before clearing its flag.
    /// </summary>
    public void Continue()
    {
		if (!canRetryAgain || !canGiveUp)
			return;

        Time.timeScale = currentTimeScale;

		if (!gameMusic.isPlaying)
			gameMusic.Play ();

        admobManager.bottomBannerView.Hide();

        pauseButtonGameObject.SetActive(true);
		blurPanelGameObject.SetActive (false);
        resumeButtonGameObject.SetActive(false);
		retryButtonAgainGameObject.SetActive (false);
		giveUpButtonAgainGameObject.SetActive (false);
        pauseTextGameObject.SetActive(false);

        playerObject.GetComponent<PlayerMove>().enabled = true;
    }

	/// <summary>
	/// After 0.5 s, the indicator is switched to the FadeIn clip, the one this class uses when
	/// hiding buttons.
	/// </summary>
	private IEnumerator IndicatorFadeIn(GameObject gravityIndicator)
    {
		yield return new WaitForSeconds(0.5f);

		Animation fadeInAnimation = gravityIndicator.GetComponent<Animation>();

		fadeInAnimation.clip = fadeInAnimation.GetClip("FadeInButtonAnimation");
		fadeInAnimation.Play();
	}

    /// <summary>
    /// Any value other than "Left" selects the right indicator.
    /// </summary>
    public void DisplayGravityIndicator(string direction)
    {
		GameObject gravityIndicator = (direction == "Left") ? gravityLeftIndicator : gravityRightIndicator;

		// The other indicator is chosen by the selected object's name, not by direction. If the
		// selected object is named "Left", the right one is hidden; otherwise the left one is.
		if (gravityIndicator.name == "Left")
			gravityRightIndicator.SetActive (false);
		else
			gravityLeftIndicator.SetActive (false);
		
		gravityIndicator.SetActive (true);
		gravityIndicator.GetComponent<Animation> ().Play ();

		StartCoroutine (IndicatorFadeIn (gravityIndicator));
    }

    /// <summary>
    /// The bar empties as the shield runs down. For example, with a 10 s shield and 2.5 s used, the
    /// fill is 0.75 and the text reads "8s", because the "0" format rounds 7.5 up.
    /// </summary>
    private void ShowShieldDuration()
    {
        progressBar.fillAmount = 1f - (PowerUpShield.currentDuration / PowerUpShield.s_shieldDuration);
        progressBarDurationText.text = (PowerUpShield.s_shieldDuration - PowerUpShield.currentDuration).ToString("0") + "s";

        if (!progressBar.gameObject.activeSelf)
            progressBar.gameObject.SetActive(true);
    }

	public void HideShieldDuration()
	{
        progressBar.gameObject.SetActive(false);
	}

    /// <summary>
    /// Showing the score activates it before the FadeOut clip. Hiding it plays FadeIn only and
    /// leaves deactivation to Update once the alpha is 0.
    /// </summary>
    private void displayScore(bool isVisible) {
        if (isVisible) {
            scoreText.gameObject.SetActive(true);
            scoreTextAnimation.Play("FadeOutTextAnimation");
        } else {
            scoreTextAnimation.Play("FadeInTextAnimation");
        }
    }

	/// <summary>
	/// Unity maps the Android back button to Escape, so pressing it quits.
	/// </summary>
	void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();

        // Each check below deactivates an element whose hiding fade has ended at zero alpha. All
        // three conditions are needed, so an element is not turned off mid-fade or while it is
        // still visible.
        if (gameOverText.color.a <= 0 && !gameOverTextAnimation.isPlaying && gameOverText.gameObject.activeSelf)
            gameOverText.gameObject.SetActive(false);

        if (playerScore.color.a <= 0 && !playerScoreAnimation.isPlaying && playerScore.gameObject.activeSelf)
            playerScore.gameObject.SetActive(false);

        if (retryButtonText.color.a <= 0 && !retryButtonAnimation.isPlaying && retryButton.gameObject.activeSelf)
            retryButton.gameObject.SetActive(false);

        if (giveUpButtonText.color.a <= 0 && !giveUpButtonAnimation.isPlaying && giveUpButton.gameObject.activeSelf)
            giveUpButton.gameObject.SetActive(false);

        if (shareScoreButtonText.color.a <= 0 && !shareScoreButtonAnimation.isPlaying && shareScoreButton.gameObject.activeSelf)
            shareScoreButton.gameObject.SetActive(false);

        if (leaderboardButtonImage.color.a <= 0 && !leaderboardButtonAnimation.isPlaying && leaderboardButtonGameObject.activeSelf)
            leaderboardButtonGameObject.SetActive(false);

        if (pauseButtonImage.color.a <= 0 && !pauseButtonAnimation.isPlaying && pauseButtonGameObject.activeSelf)
            pauseButtonGameObject.SetActive(false);

        if (gameTitleText.color.a <= 0 && !gameTitleAnimation.isPlaying && gameTitleGameObject.activeSelf)
            gameTitleGameObject.SetActive(false);

        if (scoreText.color.a <= 0 && !scoreTextAnimation.isPlaying && scoreText.gameObject.activeSelf)
            scoreText.gameObject.SetActive(false);

		if (resumeButtonText.color.a <= 0 && !resumeButtonAnimation.isPlaying && resumeButtonGameObject.activeSelf)
			resumeButtonGameObject.SetActive(false);

		if (retryButtonAgainText.color.a <= 0 && !retryButtonAgainAnimation.isPlaying && retryButtonAgainGameObject.activeSelf)
			retryButtonAgainGameObject.SetActive(false);

		if (giveUpButtonAgainText.color.a <= 0 && !giveUpButtonAgainAnimation.isPlaying && giveUpButtonAgainGameObject.activeSelf)
			giveUpButtonAgainGameObject.SetActive(false);

		if (pauseTextText.color.a <= 0 && !pauseTextAnimation.isPlaying && pauseTextGameObject.activeSelf)
			pauseTextGameObject.SetActive(false);

        if (soundButtonImage.color.a <= 0 && !soundButtonAnimation.isPlaying && soundButtonGameObject.activeSelf)
            soundButtonGameObject.SetActive(false);

        if (shareUsButtonImage.color.a <= 0 && !shareUsButtonAnimation.isPlaying && shareUsButtonGameObject.activeSelf)
            shareUsButtonGameObject.SetActive(false);

		if (rateUsButtonImage.color.a <= 0 && !rateUsButtonAnimation.isPlaying && rateUsButtonGameObject.activeSelf)
			rateUsButtonGameObject.SetActive(false);

		if (achievementButtonImage.color.a <= 0 && !achievementButtonAnimation.isPlaying && achievementButtonGameObject.activeSelf)
			achievementButtonGameObject.SetActive(false);

        // The shield bar follows PowerUpShield every frame of a run.
        if (isGameStarted)
        {
            if (PowerUpShield.isActivated)
                ShowShieldDuration();
            else
                HideShieldDuration();

            if (!isGameOver)
            {
                // Tutorial driver. The text is refreshed when the index changes; finishing the
                // tutorial also shows the pause button and score and completes an achievement.
                if (isTutorialStarted() && tutorialMessage.gameObject.activeSelf)
                {
                    if (currentMessage < tutorialMessages.Length)
                    {
                        if (tutorialMessage.text != tutorialMessages[currentMessage])
                        {
                            tutorialMessage.text = tutorialMessages[currentMessage];
                        }
                    } else {
                        if (tutorialMessage.gameObject.activeSelf)
                        {
                            tutorialMessage.gameObject.SetActive(false);
                            PlayerPrefs.SetString("isTutorialStart", "false");

                            pauseButtonGameObject.SetActive(true);
                            pauseButtonAnimation.Play("FadeOutButtonAnimation");

                            googlePlayAchievements.completeAchievement("YOUR_ACHIEVEMENT_ID_3");
                            displayScore(true);
                        }
                    }

                    // Input and timing count only once the message is fully opaque, so taps made
                    // during its fade-in are ignored.
                    if (tutorialMessage.color.a >= 1)
                    {
                        // Messages 0 to 2 keep time slowed until the player performs the tap they
                        // describe.
                        if (currentMessage >= 0 && currentMessage <= 2)
                        {
                            TimeSlow();
                        }

                        if (Input.GetButtonDown("LeftMouseClick") && currentMessage <= 2)
                        {
                            // Message 0 advances on one tap. Messages 1 and 2 need a second tap
                            // within doubleTapTime of the previous one; for example, taps at 4.0 s
                            // and 4.3 s advance, while taps at 4.0 s and 4.6 s do not.
                            if (currentMessage == 0)
                            {
                                TimeRegular();
                                currentMessage++;
                                tutorialMessage.GetComponent<Animation>().Play();
                            } else if (currentMessage == 1 || currentMessage == 2)
                            {
                                if (Time.time - lastTapTime < doubleTapTime) {
                                    TimeRegular();
                                    currentMessage++;
                                    tutorialMessage.GetComponent<Animation>().Play();
                                }
                            }

                            // Recorded on every tap, whether or not it advanced, so the next tap
                            // is timed from the latest one.
                            lastTapTime = Time.time;
                        } else if (currentMessage > 2)
                        {
                            // Timed messages advance once more than 3 s of fully shown,
                            // non-animating time has built up. The timer then restarts at zero.
                            if (currentMessageTime > messageAfterDelay)
                            {
                                if (!tutorialMessage.GetComponent<Animation>().isPlaying)
                                {
                                    currentMessage++;
                                    tutorialMessage.GetComponent<Animation>().Play();
                                    currentMessageTime = 0;
                                }
                            } else {
                                if (!tutorialMessage.GetComponent<Animation>().isPlaying)
                                    currentMessageTime += Time.deltaTime;
                            }
                        }
                    }
                }

                // Box spawning starts once the score reaches 100, and StartSpawn is called on
                // every frame after that.
                if (score >= 100)
                {
                    boxSpawner.StartSpawn();
                }

                // Higher score means a shorter spawn delay, stepping from 5 s at 500 down to 1 s
                // at 200000. Below 500 the delay is left unchanged. For example, a score of 7500
                // gives 3.5 s.
                if (score >= 200000)
                {
                    boxSpawner.spawnPerBoxDelay = 1f;
                } else if (score >= 100000)
                {
                    boxSpawner.spawnPerBoxDelay = 1.5f;
                } else if (score >= 50000)
                {
                    boxSpawner.spawnPerBoxDelay = 2f;
                } else if (score >= 20000)
                {
                    boxSpawner.spawnPerBoxDelay = 2.5f;
                } else if (score >= 10000)
                {
                    boxSpawner.spawnPerBoxDelay = 3f;
                }  else if (score >= 5000)
                {
                    boxSpawner.spawnPerBoxDelay = 3.5f;
                } else if (score >= 2000)
                {
                    boxSpawner.spawnPerBoxDelay = 4f;
                }  else if (score >= 1000)
                {
                    boxSpawner.spawnPerBoxDelay = 4.5f;
                }  else if (score >= 500)
                {
                    boxSpawner.spawnPerBoxDelay = 5f;
                }

                if (!isTutorialStarted())
                    UpdateScore();
            }
        }

		// Starts a run on a tap on the title screen. The tap must miss the listed buttons, no
		// dialog may be open, and the title must not still be fading.
		if (!isGameStarted && Input.GetButtonDown("LeftMouseClick") && !checkUI() && !isDialogShow && !isGameOver)
        {
            if (gameTitleAnimation.isPlaying)
                return;

            StartGame();
        }
	}

    /// <summary>
    /// Each achievement is checked every frame and completed once when its score threshold is
    /// reached.
    /// </summary>
    private static void UpdateScoreMarkAchievement()
    {
        if (score >= 1000 && !googlePlayAchievements.isAchievementComplete("YOUR_ACHIEVEMENT_ID_4"))
            googlePlayAchievements.completeAchievement("YOUR_ACHIEVEMENT_ID_4");
        
        if (score >= 10000 && !googlePlayAchievements.isAchievementComplete("YOUR_ACHIEVEMENT_ID_5"))
            googlePlayAchievements.completeAchievement("YOUR_ACHIEVEMENT_ID_5");

        if (score >= 100000 && !googlePlayAchievements.isAchievementComplete("YOUR_ACHIEVEMENT_ID_6"))
            googlePlayAchievements.completeAchievement("YOUR_ACHIEVEMENT_ID_6");
    }

    /// <summary>
    /// Adds one point per second, multiplied by the combo streak when there is one. For example, a
    /// 3x streak at 60 fps adds 0.05 per frame, which is 3 points per second.
    /// </summary>
    private static void UpdateScore() {
        bool  hasCombo = comboStreak > 0;

        // A negative score is raised to 0 before the gain is added.
        if (score < 0)
            score = 0;

        float gain = hasCombo ? Time.deltaTime * comboStreak : Time.deltaTime;

        if (hasCombo)
            comboText.text = comboStreak + "x";

        comboText.gameObject.SetActive(hasCombo);

        score += gain;
        scoreText.text = score.ToString("0");

        UpdateScoreMarkAchievement();
    }

    /// <summary>
    /// Raycasts the UI at the current pointer position. Returns true if any hit object's name is in
    /// uiGameObjects; a miss, or a hit on an unlisted object, returns false.
    /// </summary>
    public static bool checkUI()
    {
        PointerEventData pointerData = new PointerEventData(EventSystem.current);
        pointerData.position = Input.mousePosition;

        List<RaycastResult> raycastRes = new List<RaycastResult>();

        EventSystem.current.RaycastAll(pointerData, raycastRes);

        if (raycastRes.Count > 0)
        {
            for (int i = 0; i != raycastRes.Count; i++)
            {
                if (uiGameObjects.Contains(raycastRes[i].gameObject.name))
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Writes defaults only for missing keys, so stored values are never overwritten.
    /// </summary>
    private void checkSaveData()
    {
        if (!PlayerPrefs.HasKey("PlayerScore"))
            PlayerPrefs.SetInt("PlayerScore", 0);

        if (!PlayerPrefs.HasKey("IsScoreSame"))
            PlayerPrefs.SetString("IsScoreSame", String.Empty);

        if (!PlayerPrefs.HasKey("PlayCount"))
            PlayerPrefs.SetInt("PlayCount", 0);
    }
}
