using System.Collections;
using UnityEngine;

/// <summary>
/// Drops a falling box from one of its prefabs every spawnPerBoxDelay seconds, at a random x above
/// the camera's view, from StartSpawn until StopSpawn.
/// </summary>
public class BoxSpawner : MonoBehaviour {

	public float spawnPerBoxDelay = 5f;
	public GameObject[] boxPrefabs;
	public float spawnRangeX = 2f;
	public float spawnHeightAboveCamera = 6f;
	public TextOverPlayerMessage textOverPlayerMessage;
	private IEnumerator spawning;

	public void StartSpawn() {
		if (spawning != null)
			return;

		textOverPlayerMessage.showMessage("Beware of falling boxes!", GameObject.Find("Player"));
		spawning = spawnBoxes();
		StartCoroutine(spawning);
	}

	public void StopSpawn() {
		if (spawning != null)
			StopCoroutine(spawning);
		spawning = null;
	}

	private IEnumerator spawnBoxes() {
		while (true) {
			yield return new WaitForSeconds(spawnPerBoxDelay);

			Vector3 position = new Vector3(Random.Range(-spawnRangeX, spawnRangeX), Camera.main.transform.position.y + spawnHeightAboveCamera, 0);
			Instantiate(boxPrefabs[Random.Range(0, boxPrefabs.Length)], position, Quaternion.identity);
		}
	}
}
