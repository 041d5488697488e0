/*
 * Applies the same damage, combo reset, slowdown and invincibility as a bottom hit when a
 * Traps-tagged collider enters, or ends the game at zero lives.
 */
using UnityEngine;


public class OnTrapHit : MonoBehaviour {

	public Player player;
	public GameManager gameManager;
	public float decreaseSpeedPerHit = 3.0F;


	void OnTriggerEnter2D(Collider2D objHit) {
				if (objHit.gameObject.tag == "Traps") {
			if (player.Lives > 0) {   
				if (!player.isInvincible && !PowerUpShield.isActivated && !GameManager.isTutorialStarted()) {
					player.Damage ();
					GameManager.comboStreak = 0;
					PlayerMove.currentSpeed -= decreaseSpeedPerHit;
					player.startInvincible ();
				}
            } else {
				gameManager.GameOver ();
			}
		}
		}

}
