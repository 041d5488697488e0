/*
 * Fades the Text's color back and forth between blue and cyan, taking about ten seconds each way.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorChange : MonoBehaviour {

	private Text text;
	private float currentValue;
	/// <summary>
	/// True while the blend falls back toward blue; it flips once the value reaches either end.
	/// </summary>
	private bool isRight;

	// Use this for initialization
	void Awake () {
		text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		text.color = Color.Lerp(Color.blue, Color.cyan, currentValue);

		if (!isRight) {
			if (currentValue < 1f) {
				currentValue += Time.deltaTime / 10f;
			}
			else {
				isRight = true;
			}
		}
		else {
			if (currentValue <= 0f) {
				isRight = false;
			}
			else {
				currentValue -= Time.deltaTime / 10f;
			}
		}
	}
}
