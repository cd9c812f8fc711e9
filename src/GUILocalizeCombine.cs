/*
 * Sets its label in Awake to two localized strings joined by one space.
 */
using UnityEngine;

public class GUILocalizeCombine : MonoBehaviour {

	public string KEY_1;
	public string KEY_2;

	// Use this for initialization
	void Awake () {

		GetComponent <UILabel>().text = Localization.Get(KEY_1)+" "+Localization.Get(KEY_2);

	}

}
