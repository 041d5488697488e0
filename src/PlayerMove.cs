/*
 * Moves the player box. FixedUpdate forces the upward speed on every physics step, Update turns
 * taps into jumps or gravity flips, and collisions track grounding and the combo. State is shared
 * through statics: currentSpeed, right, and GameManager's jumpAirCombo and comboStreak.
 */
using UnityEngine;

/// <summary>
/// Climbs the box at currentSpeed during a round. A tap jumps away from the wall that gravity
/// pushes to; a second tap within doubleTapTime flips the sideways gravity instead. Landings after
/// jumps raise the combo.
/// </summary>
public class PlayerMove : MonoBehaviour {

	public static float currentSpeed;
	public static bool right = true;
	public float StartingSpeed = 5f;
	public float jumpSpeed = 8f;
	public bool isGravityPush;
	public TextOverPlayerMessage textOverPlayerMessage;
	private const float doubleTapTime = 0.5f;
	private float lastTapTime = -doubleTapTime;
	private bool isGrounded;
	private Rigidbody2D body;
	private Animator animator;
	private GameManager gameManager;

	void Awake() {
		body = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		currentSpeed = StartingSpeed;
	}

	public static bool IsGround(Transform box) {
		return box.GetComponent<PlayerMove>().isGrounded;
	}

	void Update() {
		if (!GameManager.isGameStarted || !Input.GetButtonDown("LeftMouseClick") || GameManager.checkUI())
			return;

		// Taps at 1.0 s and 1.3 s are 0.3 s apart, under 0.5, so the second tap flips gravity
		// after the first has jumped. Resetting lastTapTime to -0.5 makes a third tap at 1.6 s
		// start a new jump rather than flip back.
		if (Time.time - lastTapTime < doubleTapTime) {
			Physics2D.gravity = new Vector2(-Physics2D.gravity.x, Physics2D.gravity.y);
			right = !right;
			isGravityPush = true;
			animator.SetBool("isRight", right);
			gameManager.DisplayGravityIndicator(right ? "Right" : "Left");
			lastTapTime = -doubleTapTime;
		} else {
			// The jump pushes against gravity: while right is true, gravity pulls toward +x and
			// the jump goes toward -x.
			body.velocity = new Vector2(right ? -jumpSpeed : jumpSpeed, body.velocity.y);
			isGrounded = false;
			GameManager.jumpAirCombo++;
			lastTapTime = Time.time;
		}
	}

	void FixedUpdate() {
		if (GameManager.isGameStarted)
			body.velocity = new Vector2(body.velocity.x, currentSpeed);
	}

	void OnCollisionEnter2D(Collision2D collision) {
		isGrounded = true;
		isGravityPush = false;

		// Only a landing that follows at least one jump raises the streak, and the jump count then
		// resets.
		if (GameManager.jumpAirCombo > 0) {
			GameManager.comboStreak++;
			textOverPlayerMessage.showMessage("Combo " + GameManager.comboStreak + "x", gameObject);
			GameManager.jumpAirCombo = 0;
		}
	}

	void OnCollisionExit2D(Collision2D collision) {
		isGrounded = false;
	}
}
