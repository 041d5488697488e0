/*
 * Applies the power-ups the player's box collects through its trigger. FixedUpdate counts time
 * since the last pickup, and OnTriggerEnter2D accepts a PowerUp-tagged object only once that time
 * reaches obtainedDuration outside the tutorial, then acts on the object's name. The five color
 * pickups recolor the box, pay 200 for a repeated color and count toward a spawn achievement. The
 * other pickups add speed, points, lives or a shield. Every accepted pickup except the shield
 * resets the timer and destroys the picked object.
 */
using UnityEngine;
using MEC;
using UnityStandardAssets.ImageEffects;
using UnityEngine.PostProcessing;

public class HitPowerUp : MonoBehaviour {

	public float obtainedDuration = 1f;
	public float speedUpEffectDuration = 1.0f;
	/// <summary>
	/// Plain box sprites, indexed by the color cases below as 0 blue, 1 green, 2 purple, 3 white
	/// and 4 yellow.
	/// </summary>
	public Sprite[] boxColors;
	/// <summary>
	/// Static, so every instance shares it. It holds the plain sprite that matches the box's color
	/// while the shielded sprite is on show.
	/// </summary>
	public static Sprite prevBoxColor;
	/// <summary>
	/// Indexed by the same fixed positions as boxColors in the color cases, and by the numeric
	/// Colors value in the shield case, so both orders have to agree.
	/// </summary>
	public Sprite[] boxShieldsColor;
	private float currentObtainedDuration;
	private SpriteRenderer boxSprite;
	private GameColor playerColor;
	public Player player;
	public TextOverPlayerMessage textOverPlayerMessage;
	private GooglePlayAchievements googlePlayAchievements;
	private static PostProcessingBehaviour ppBehavior;
	private static PostProcessingProfile postProcessingProfile;

	void Awake(){
		googlePlayAchievements = GameObject.Find ("GooglePlayAchievements").GetComponent<GooglePlayAchievements> ();
		boxSprite = GetComponent <SpriteRenderer> ();
		playerColor = GetComponent <GameColor> ();
	}

	static void startPostProcessing() {
		ppBehavior = Camera.main.gameObject.GetComponent<PostProcessingBehaviour> ();
		postProcessingProfile = Instantiate (ppBehavior.profile);
		ppBehavior.profile = postProcessingProfile;
	}

	void SpeedUp(GameObject objectHit) {
		PlayerMove.currentSpeed += objectHit.GetComponent<PowerUpSpeed> ().speed;
	}

	void FixedUpdate () {
		// Counts physics time since the last accepted pickup. With obtainedDuration 1 and a 0.02
		// step, 50 steps must pass. Because the count starts at zero, pickups in the first second
		// are ignored too.
		currentObtainedDuration += Time.fixedDeltaTime;
	}

	private void updatePowerUpAchievement(string powerUpType) {

		// Any name other than the four listed maps to the yellow id, which is how powerUpYellow
		// gets its id.
		string achievementId = powerUpType == "powerUpBlue" ? "ACHIEVEMENT_ID_BLUE_SPAWN" :
			powerUpType == "powerUpGreen" ? "ACHIEVEMENT_ID_GREEN_SPAWN" : 
			powerUpType == "powerUpPurple" ? "ACHIEVEMENT_ID_PURPLE_SPAWN" : 
			powerUpType == "powerUpWhite" ? "ACHIEVEMENT_ID_WHITE_SPAWN" : "ACHIEVEMENT_ID_YELLOW_SPAWN";

		// The completion check skips increments once the achievement is unlocked. While signed out
		// it returns false, but updateAchievementCount then skips the report itself.
		if (!googlePlayAchievements.isAchievementComplete(achievementId)) {
			googlePlayAchievements.updateAchievementCount (achievementId, 1);
		}
	}

	void OnTriggerEnter2D(Collider2D objectHit) {
		if (objectHit.CompareTag ("PowerUp") && !GameManager.isTutorialStarted() && currentObtainedDuration >= obtainedDuration) {
			switch(objectHit.gameObject.name) {
			case "powerUpBlue":
				updatePowerUpAchievement("powerUpBlue");
				// With the shield on, the shielded look is kept. The plain sprite goes to
				// prevBoxColor, the shielded sprite of the new color is shown, and the same color
				// awards 200.
				if (PowerUpShield.isActivated) {
					Debug.Log ("blue and shield activated");
					prevBoxColor = boxColors [0];
					boxSprite.sprite = boxShieldsColor [0];

					if (playerColor.color == Colors.BLUE) {
						GameManager.score += 200;
						textOverPlayerMessage.showMessage ("Blue Power up +200", this.gameObject);
					}
					else {
						textOverPlayerMessage.showMessage ("Blue Power up", this.gameObject);
					}
					playerColor.color = Colors.BLUE;


					break;
				} else {
					// Without a shield, a repeated color only scores 200 and keeps the sprite. A
					// new color swaps the plain sprite and the player's color, with no points.
					if (playerColor.color == Colors.BLUE) {
						GameManager.score += 200;
						textOverPlayerMessage.showMessage ("Blue Power up +200", this.gameObject);
					}
					else {
						boxSprite.sprite = boxColors [0];
						playerColor.color = Colors.BLUE;
						textOverPlayerMessage.showMessage ("Blue Power up", this.gameObject);
					}
	
					break;
				}
			// Green, purple, white and yellow repeat the blue logic with sprite indices 1, 2, 3
			// and 4.
			case "powerUpGreen":
				updatePowerUpAchievement("powerUpGreen");
				if (PowerUpShield.isActivated) {
					Debug.Log ("green and shield activated");
					prevBoxColor = boxColors [1];
					boxSprite.sprite = boxShieldsColor [1];
					if (playerColor.color == Colors.GREEN) {
						GameManager.score += 200;
						textOverPlayerMessage.showMessage ("Green Power up +200", this.gameObject);
					}
					else {
						textOverPlayerMessage.showMessage ("Green Power up", this.gameObject);
					}
					playerColor.color = Colors.GREEN;

					break;
				} else {
					if (playerColor.color == Colors.GREEN) {
						GameManager.score += 200;
						textOverPlayerMessage.showMessage ("Green Power up +200", this.gameObject);
					}
					else {
						boxSprite.sprite = boxColors [1];
						playerColor.color = Colors.GREEN;
						textOverPlayerMessage.showMessage ("Green Power up", this.gameObject);
					}

					break;
				}
			case "powerUpPurple":
				updatePowerUpAchievement("powerUpPurple");
				if (PowerUpShield.isActivated) {
					Debug.Log ("purple and shield activated");
					prevBoxColor = boxColors [2];
					boxSprite.sprite = boxShieldsColor [2];
					if (playerColor.color == Colors.PURPLE) {
						GameManager.score += 200;
						textOverPlayerMessage.showMessage ("Purple Power up +200", this.gameObject);
					}
					else {
						textOverPlayerMessage.showMessage ("Purple Power up", this.gameObject);
					}
					playerColor.color = Colors.PURPLE;

					break;
				} else {
					if (playerColor.color == Colors.PURPLE) {
						GameManager.score += 200;
						textOverPlayerMessage.showMessage ("Purple Power up +200", this.gameObject);
					}
					else {
						boxSprite.sprite = boxColors [2];
						playerColor.color = Colors.PURPLE;
						textOverPlayerMessage.showMessage ("Purple Power up", this.gameObject);
					}
					break;
				}
			case "powerUpWhite":
				updatePowerUpAchievement("powerUpWhite");
				if (PowerUpShield.isActivated) {
					Debug.Log ("white and shield activated");
					prevBoxColor = boxColors [3];
					boxSprite.sprite = boxShieldsColor [3];

					if (playerColor.color == Colors.WHITE) {
						GameManager.score += 200;
						textOverPlayerMessage.showMessage ("White Power up +200", this.gameObject);
					}
					else {
						textOverPlayerMessage.showMessage ("White Power up", this.gameObject);
					}
					playerColor.color = Colors.WHITE;
	
					break;
				} else {
					if (playerColor.color == Colors.WHITE) {
						GameManager.score += 200;
						textOverPlayerMessage.showMessage ("White Power up +200", this.gameObject);
					}
					else {
						boxSprite.sprite = boxColors [3];
						playerColor.color = Colors.WHITE;
						textOverPlayerMessage.showMessage ("White Power up", this.gameObject);
					}

					break;
				}
			case "powerUpYellow":
				updatePowerUpAchievement("powerUpYellow");
				if (PowerUpShield.isActivated) {
					Debug.Log ("yellow and shield activated");
					prevBoxColor = boxColors [4];
					boxSprite.sprite = boxShieldsColor [4];

					if (playerColor.color == Colors.YELLOW) {
						GameManager.score += 200;
						textOverPlayerMessage.showMessage ("Yellow Power up +200", this.gameObject);
					}
					else {
						textOverPlayerMessage.showMessage ("Yellow power up", this.gameObject);
					}
					playerColor.color = Colors.YELLOW;
					break;
				} else {
					if (playerColor.color == Colors.YELLOW) {
						GameManager.score += 200;
						textOverPlayerMessage.showMessage ("Yellow Power up +200", this.gameObject);
					}
					else {
						boxSprite.sprite = boxColors [4];
						playerColor.color = Colors.YELLOW;
						textOverPlayerMessage.showMessage ("Yellow Power up", this.gameObject);
					}
	
					break;
				}
				// Counted toward its achievement on every pickup, with no completion check, unlike
				// the color cases.
				case "powerUpSpeed":
				Debug.Log ("pick up speed power up");
				googlePlayAchievements.updateAchievementCount ("ACHIEVEMENT_ID_SPEED_SPAWN", 1);
				// Raises the shared PlayerMove.currentSpeed, which trap and bottom-edge hits lower
				// again by decreaseSpeedPerHit.
				SpeedUp(objectHit.gameObject);
				textOverPlayerMessage.showMessage ("Speed Power up", this.gameObject);
				break;

			case "powerUpPoints":
				// The amount comes from the picked object: a score of 50 adds 50 and shows "+50".
				int scorePowerUp = objectHit.gameObject.GetComponent<PowerUpPoints> ().score;
				GameManager.score += scorePowerUp;
				textOverPlayerMessage.showMessage ("+" + scorePowerUp, this.gameObject);
				break;

			case "powerUpLives":
				Debug.Log ("lives!!!!!!!");
				// The PowerUpLives amount is added only below 4 lives. At 3 lives plus 1 the
				// player has 4, and the next pickup shows the refusal but is still consumed and
				// still resets the timer.
				if (player.Lives < 4) {
					player.Lives += objectHit.gameObject.GetComponent<PowerUpLives> ().lives;
					player.Expand ();
					textOverPlayerMessage.showMessage ("+1 Lives", this.gameObject);
				}
				else {
					textOverPlayerMessage.showMessage ("Too much lives", this.gameObject);
				}
				break;
			case "powerUpShield":
				Debug.Log ("Shield Power up" + objectHit.gameObject.name);
				if (!PowerUpShield.isActivated) {
					// Only the first shield saves the current plain sprite and swaps in the
					// shielded sprite chosen by the Colors value. Picking up another shield while
					// one is active leaves both sprites alone.
					prevBoxColor = boxSprite.sprite;
					boxSprite.sprite = boxShieldsColor [(int)playerColor.color];
				}
				objectHit.gameObject.GetComponent<PowerUpShield> ().EnableShield ();
				textOverPlayerMessage.showMessage ("Shield power up", this.gameObject);

				// Returning here skips the timer reset and the Destroy below, so the shield object
				// is kept and the timer keeps counting from its old value.
				return;
			}
			// Reached by every accepted case except the shield, including PowerUp-tagged objects
			// whose names match no case.
			currentObtainedDuration = 0;
			Destroy (objectHit.gameObject);
		}
	}
}
