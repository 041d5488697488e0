/*
 * Holds the speed value of a speed pickup: 2 by default.
 */
using UnityEngine;

public class PowerUpSpeed : MonoBehaviour {

	public float speed = 2f;

}
