using UnityEngine;

/// <summary>
/// Destroys its falling box lifetime seconds after it appears, unless turned off first.
/// </summary>
public class FallingBoxesLifetime : MonoBehaviour {

	public float lifetime = 10f;
	private float age;

	void Update() {
		age += Time.deltaTime;
		if (age >= lifetime)
			Destroy(gameObject);
	}
}
