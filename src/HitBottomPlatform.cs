/*
 * Hurts the player when the object named BottomCollider enters, unless invincible, shielded or in
 * the tutorial, and also resets the combo and lowers speed. At zero lives the game ends instead.
 */
using UnityEngine;

public class HitBottomPlatform : MonoBehaviour {

	public Player player;
	public GameManager gameManager;
	public float decreaseSpeedPerHit = 3.0F;


	void OnTriggerEnter2D(Collider2D objectHit) {
		if (objectHit.gameObject.name == "BottomCollider") {

			if (player.Lives > 0) {   
				if (!player.isInvincible && !PowerUpShield.isActivated && !GameManager.isTutorialStarted()) {
					player.Damage ();
					GameManager.comboStreak = 0;
					PlayerMove.currentSpeed -= decreaseSpeedPerHit;
					player.startInvincible ();
				}
            }
			else {
				gameManager.GameOver ();
			}
		}
	}

}
