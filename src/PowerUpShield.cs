using UnityEngine;

/// <summary>
/// The shield pickup. EnableShield hides the pickup and makes it the one that counts the shield's
/// time; DisableShield ends the shield, brings back the box's plain sprite and destroys it.
/// </summary>
public class PowerUpShield : MonoBehaviour {

	public float shieldDuration = 5f;
	public static float s_shieldDuration;
	public static float currentDuration;
	public static bool isActivated;
	private static PowerUpShield countingShield;

	public void EnableShield() {
		s_shieldDuration = shieldDuration;
		currentDuration = 0;
		isActivated = true;
		GetComponent<SpriteRenderer>().enabled = false;
		GetComponent<Collider2D>().enabled = false;
		countingShield = this;
	}

	void Update() {
		if (!isActivated || countingShield != this)
			return;

		currentDuration += Time.deltaTime;
		if (currentDuration >= s_shieldDuration)
			DisableShield();
	}

	public static void DisableShield() {
		if (!isActivated)
			return;

		isActivated = false;
		currentDuration = 0;
		GameObject.Find("Player").GetComponent<SpriteRenderer>().sprite = HitPowerUp.prevBoxColor;
		Destroy(countingShield.gameObject);
	}
}
