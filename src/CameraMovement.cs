using UnityEngine;

/// <summary>
/// Keeps the camera at the target's position plus offset during a round, while the box's control
/// is on.
/// </summary>
public class CameraMovement : MonoBehaviour {

	public Vector3 offset;
	public Transform target;
	public PlayerMove playerMove;

	void LateUpdate() {
		if (GameManager.isGameStarted && playerMove != null && playerMove.enabled)
			transform.position = target.position + offset;
	}
}
