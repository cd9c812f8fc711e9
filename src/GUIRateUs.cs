/*
 * On click, opens the store page for this package on Android or iOS; other platforms do nothing.
 */
using UnityEngine;

public class GUIRateUs : MonoBehaviour {

	string packetName = "com.brirevel.offroad";

	void OnClick () {

		if(Application.platform == RuntimePlatform.Android)
		{
			
			Application.OpenURL("market://details?id="+packetName);
			
		} else if (Application.platform ==RuntimePlatform.IPhonePlayer)
		{
			Application.OpenURL("https://itunes.apple.com/app/idYOUR_APP_ID");
		}
		
	}
}
