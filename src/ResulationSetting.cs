/*
 * Switches to full screen at 80% of the current size; 1920×1080 becomes 1536×864.
 */
using UnityEngine;

public class ResulationSetting : MonoBehaviour {

	void Start(){
		float x = Screen.width * 0.8f;
		float y = Screen.height * 0.8f;
		Screen.SetResolution ((int)x,(int)y,true);
	}
}
