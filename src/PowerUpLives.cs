/*
 * Holds what a lives pickup is worth: one life by default.
 */
using UnityEngine;

public class PowerUpLives : MonoBehaviour {

	public int lives = 1;

}
