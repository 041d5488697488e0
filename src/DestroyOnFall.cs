using UnityEngine;

/// <summary>
/// Destroys its object once it is below the camera's view.
/// </summary>
public class DestroyOnFall : MonoBehaviour {

	void Update() {
		if (Camera.main.WorldToViewportPoint(transform.position).y < 0)
			Destroy(gameObject);
	}
}
