/*
 * Reveals a platform after a random delay the first time a Background-tagged collider enters its
 * trigger. On reveal the renderer is shown, the collider is turned off and the attached Animation
 * plays. enableCollider turns the collider back on and stops the animation.
 */
using UnityEngine;
using System.Collections;

public class OnAnimatePlatform : MonoBehaviour {

	public Vector2 animationDelayRange;
	private BoxCollider2D platformCollider;
	private Animation platformAnimation;
	public SpriteRenderer platformRenderer;
	private bool isAlreadyAnimated;

	void Awake () {
		isAlreadyAnimated = false;
		platformCollider = GetComponent<BoxCollider2D> ();
		platformAnimation = GetComponent<Animation> ();
		platformRenderer = GetComponent <SpriteRenderer> ();
	}

	void OnTriggerEnter2D (Collider2D obj) {
		Debug.Log ("on trigger 2d");
		checkIfAllowAnimate (obj);
	}

	void checkIfAllowAnimate(Collider2D obj) {
		Debug.Log (obj.tag);
		if (obj.tag == "Background") { 
			if (!isAlreadyAnimated) {
				// Float Random.Range includes both ends, so the +1 widens the range by a second: a
				// range of (1, 3) gives a delay between 1 and 4 seconds.
				float delayAnimationSeconds = Random.Range (animationDelayRange.x, animationDelayRange.y + 1);
				// Set before the coroutine starts, so triggers that arrive during the wait start
				// no second reveal.
				isAlreadyAnimated = true;
				StartCoroutine (delayPlatformAnimation(delayAnimationSeconds));
			}
		}
	}

	IEnumerator delayPlatformAnimation (float delayAnimationSeconds) {
		Debug.Log ("called");
		yield return new WaitForSeconds (delayAnimationSeconds);
		platformRenderer.enabled = true;
		platformCollider.enabled = false;
		platformAnimation.Play ();
	}
		

	void enableCollider() {
		platformCollider.enabled = true;
		platformAnimation.Stop ();
	}


}
