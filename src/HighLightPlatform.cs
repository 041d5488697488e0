/*
 * Lights up a platform the first time a player of the same color stands grounded on it during a
 * running, non-tutorial game. Each such light-up adds one step to that color's platform
 * achievement.
 */
using UnityEngine;
using MEC;

public class HighLightPlatform : MonoBehaviour {

	public Sprite highLightColorSprite;
	private GameColor platformColor;
	private SpriteRenderer platformSpriteRenderer;
	private GooglePlayAchievements googlePlayAchievements;

	void Awake() {
		platformSpriteRenderer = GetComponent <SpriteRenderer> ();
		platformColor = GetComponent <GameColor> ();
		googlePlayAchievements = GameObject.Find ("GooglePlayAchievements").GetComponent <GooglePlayAchievements> ();
	}

	void OnCollisionStay2D(Collision2D colInfo) {
		// The highlight sprite doubles as a done flag. Once it is set, this guard returns, so each
		// platform counts at most once even though this runs on every physics step of contact.
		if (GameManager.isTutorialStarted() || !GameManager.isGameStarted || platformSpriteRenderer.sprite == highLightColorSprite) {
			return;
		}

		if (colInfo.gameObject.CompareTag("Player")) {
			Colors playerColor = colInfo.gameObject.GetComponent<GameColor> ().color;
			if (platformColor.color == playerColor && PlayerMove.IsGround (colInfo.gameObject.transform)) {

				platformSpriteRenderer.sprite = highLightColorSprite;


				// Any color other than the first four falls through to the yellow id.
				googlePlayAchievements.updateAchievementCount(platformColor.color == Colors.BLUE ? "ACHIEVEMENT_ID_BLUE_PLATFORM" :
					platformColor.color == Colors.GREEN ? "ACHIEVEMENT_ID_GREEN_PLATFORM" : 
					platformColor.color == Colors.WHITE ? "ACHIEVEMENT_ID_WHITE_PLATFORM" :
					platformColor.color == Colors.PURPLE ? "ACHIEVEMENT_ID_PURPLE_PLATFORM" : "ACHIEVEMENT_ID_YELLOW_PLATFORM",
					1);

			}
		}
	}
}
