using UnityEngine;

/// <summary>
/// Keeps wall segments, made from its prefabs, instantiated up to spawnDistance above the ball.
/// </summary>
public class WallSpawner : MonoBehaviour {

	public Transform ball;
	public GameObject[] wallPrefabs;
	public float segmentHeight = 10f;
	public float spawnDistance = 20f;
	private float nextSegmentY;

	void Update() {
		if (ball == null)
			return;

		while (nextSegmentY < ball.position.y + spawnDistance) {
			Instantiate(wallPrefabs[Random.Range(0, wallPrefabs.Length)], new Vector3(0, nextSegmentY, 0), Quaternion.identity);
			nextSegmentY += segmentHeight;
		}
	}
}
