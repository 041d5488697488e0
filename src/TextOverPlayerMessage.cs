using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short message over a target, following it, for messageDuration seconds. A new message
/// replaces the old one.
/// </summary>
public class TextOverPlayerMessage : MonoBehaviour {

	public float messageDuration = 1.5f;
	public Vector3 offset = new Vector3(0, 1f, 0);
	private Text messageText;
	private GameObject target;
	private float remainingTime;

	void Awake() {
		messageText = GetComponent<Text>();
	}

	public void showMessage(string message, GameObject target) {
		messageText.text = message;
		this.target = target;
		remainingTime = messageDuration;
	}

	void Update() {
		if (remainingTime <= 0)
			return;

		if (target != null)
			transform.position = target.transform.position + offset;

		remainingTime -= Time.deltaTime;
		if (remainingTime <= 0)
			messageText.text = string.Empty;
	}
}
