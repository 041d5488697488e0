using System.Collections;
using UnityEngine;

/// <summary>
/// The box's lives, size, invincibility after a hit and the brief slow motion at a round's start.
/// </summary>
public class Player : MonoBehaviour {

	public int Lives = 4;
	public bool isInvincible;
	public float invincibleDuration = 2f;
	/// <summary>Scaled seconds: at a fifth of normal speed, 0.2 lasts one real second.</summary>
	public float slowDuration = 0.2f;
	public float scalePerLife = 0.9f;
	private IEnumerator invincible, slow;

	public void Damage() {
		Lives--;
		transform.localScale = new Vector3(transform.localScale.x * scalePerLife, transform.localScale.y * scalePerLife, 1f);
	}

	public void Expand() {
		transform.localScale = new Vector3(transform.localScale.x / scalePerLife, transform.localScale.y / scalePerLife, 1f);
	}

	public void startInvincible() {
		stopInvincible();
		isInvincible = true;
		invincible = endInvincible();
		StartCoroutine(invincible);
	}

	public void stopInvincible() {
		if (invincible != null)
			StopCoroutine(invincible);
		isInvincible = false;
	}

	private IEnumerator endInvincible() {
		yield return new WaitForSeconds(invincibleDuration);
		isInvincible = false;
	}

	public void Slow() {
		resetTimeSpeed();
		GameManager.TimeSlow();
		slow = endSlow();
		StartCoroutine(slow);
	}

	public void resetTimeSpeed() {
		if (slow != null)
			StopCoroutine(slow);
		GameManager.TimeRegular();
	}

	private IEnumerator endSlow() {
		yield return new WaitForSeconds(slowDuration);
		GameManager.TimeRegular();
	}
}
