/*
 * Holds one Colors value per object, such as one set in the Inspector.
 */
using UnityEngine;

public class GameColor : MonoBehaviour {
	
	public Colors  color;

}
