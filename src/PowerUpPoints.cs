/*
 * Holds what a points pickup is worth: 500 points by default.
 */
using UnityEngine;

public class PowerUpPoints : MonoBehaviour {

	public int score = 500;

}
