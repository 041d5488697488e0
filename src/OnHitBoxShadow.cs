/*
 * Turns a falling box into a darkening effect when it hits an unshielded player. The box hides
 * itself and stops its physics but stays alive so its Update can drive the camera vignette. For
 * shadowDuration seconds the vignette is pulled toward full intensity centred on the player, then
 * eased back to its resting values, after which the object destroys itself. The static fields are
 * shared by all instances, so a new hit ends the previous effect, and disableShadowEffect can
 * reset the vignette at once.
 */
using UnityEngine;
using MEC;
using UnityStandardAssets.ImageEffects;
using UnityEngine.PostProcessing;

public class OnHitBoxShadow : MonoBehaviour {
	public float shadowDuration = 3f;
	private float currentShadowDuration;
	private static PostProcessingProfile postProcessingProfile;
	private static VignetteModel.Settings vignetteSettings;
	private Transform playerTransform;
	private static PostProcessingBehaviour ppBehavior;
	private bool isShadowEffectEnabled;
	private static GameObject boxShadow;
	private SpriteRenderer boxShadowRenderer;
	private Collider2D boxShadowCollider2D;
	private Rigidbody2D boxShadowRigidbody2D;
	private GameManager gameManager;
	private GooglePlayAchievements googlePlayAchievements;

	void Awake() {
		gameManager = GameObject.Find ("GameManager").GetComponent <GameManager> ();
		boxShadowRenderer = GetComponent <SpriteRenderer> ();
		boxShadowCollider2D = GetComponent <Collider2D> ();
		boxShadowRigidbody2D = GetComponent <Rigidbody2D> ();
		googlePlayAchievements = GameObject.Find ("GooglePlayAchievements").GetComponent <GooglePlayAchievements> ();
		currentShadowDuration = shadowDuration;
	}

	/// <summary>
	/// The camera's profile is copied once, unless it already is the copy, so every frame starts from
	/// the previous frame's vignette values.
	/// </summary>
	static void startPostProcessing() {
		ppBehavior = Camera.main.gameObject.GetComponent<PostProcessingBehaviour> ();
		if (ppBehavior.profile != postProcessingProfile) {
			postProcessingProfile = Instantiate (ppBehavior.profile);
		}
		ppBehavior.profile = postProcessingProfile;
	}

	void Update() {
		if (!isShadowEffectEnabled) {
			return;
		}

		if (currentShadowDuration < shadowDuration) {
			Vector3 playerPosition = Camera.main.WorldToViewportPoint (playerTransform.position);
			// Each frame moves intensity 12.4% of the way to 1, so from 0.22 the first frame gives
			// about 0.317. Because the step is per frame, the speed of the change depends on the
			// frame rate.
			startPostProcessing ();
			// The settings are edited as a fetched value and only take effect once assigned back
			// to the profile below.
			vignetteSettings = postProcessingProfile.vignette.settings;
			vignetteSettings.intensity = Mathf.Lerp (vignetteSettings.intensity, 1.0f, 0.124f);
			vignetteSettings.center = Vector2.Lerp (vignetteSettings.center, new Vector2 (playerPosition.x, playerPosition.y), 0.124f);

			postProcessingProfile.vignette.settings = vignetteSettings;

			currentShadowDuration += Time.deltaTime;
		} else {
			startPostProcessing ();
			vignetteSettings = postProcessingProfile.vignette.settings;
			vignetteSettings.intensity = Mathf.Lerp (vignetteSettings.intensity, 0.22f, 0.124f);
			vignetteSettings.center = Vector2.Lerp (vignetteSettings.center, new Vector2 (0.5f, 0.5f), 0.124f);
			vignetteSettings.rounded = false;

			postProcessingProfile.vignette.settings = vignetteSettings;
			// The lerps never land exactly on 0.22 and (0.5, 0.5), so the effect ends once intensity
			// is within 0.01 of it and the center is no more than 0.01 past the middle.
			if (vignetteSettings.center.x <= 0.51f && vignetteSettings.center.y <= 0.51f && vignetteSettings.intensity <= 0.23f) {
				Destroy (this.gameObject);
				Debug.Log ("DONE!!!!");
			}
		}
	}

	private void enableShadowEffect() {
		// Destroying the previous holder keeps only one effect running, and this one carries on
		// from the current vignette values.
		if (boxShadow != null) {
			Destroy(boxShadow);
		}
		boxShadow = this.gameObject;
		// These components are switched off so they stop acting on the box while the effect runs.
		GetComponent <FallingBoxesLifetime> ().enabled = false;
		GetComponent <DestroyOnFall> ().enabled = false;
		boxShadowRenderer.enabled = false;
		boxShadowCollider2D.enabled = false;
		boxShadowRigidbody2D.simulated = false;
		this.gameObject.name = "currently enabled";
		isShadowEffectEnabled = true;
		// Starting at zero puts Update in the darkening branch for the next shadowDuration
		// seconds.
		currentShadowDuration = 0;
		startPostProcessing ();
		vignetteSettings = postProcessingProfile.vignette.settings;
		vignetteSettings.rounded = true;
		postProcessingProfile.vignette.settings = vignetteSettings;
	}

	public static void disableShadowEffect() {
		Debug.Log ("disable shadow effect");
		startPostProcessing ();
		vignetteSettings = postProcessingProfile.vignette.settings;
		// Unlike the gradual return in Update, this jumps straight to the resting values.
		vignetteSettings.intensity = 0.22f;
		vignetteSettings.center = new Vector2 (0.5f, 0.5f);
		vignetteSettings.rounded = false;
		postProcessingProfile.vignette.settings = vignetteSettings;

		if (boxShadow != null) {
			Destroy(boxShadow);
		}
	}

	void OnCollisionEnter2D(Collision2D objHit) {

		if (objHit.gameObject.CompareTag ("Player")) {
			// With a shield on, the box is only worth 100 points and is removed, with no effect
			// and no achievement.
			if (!PowerUpShield.isActivated) {
				googlePlayAchievements.updateAchievementCount("ACHIEVEMENT_ID_HIT_BOX_SHADOW", 1);
				playerTransform = objHit.gameObject.transform;
				enableShadowEffect();
			}
			else {
				GameManager.score += 100;
				gameManager.textOverPlayerMessage.showMessage ("+100", objHit.gameObject);
				Destroy (this.gameObject);
			}
		}
	}
}
