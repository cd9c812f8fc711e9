/*
 * On Android, compares the app's major version with a number fetched from a server. When the
 * server number is higher, it downloads an image into miniTexture, shows the update panel and
 * hides the feedback panel. OnClickUpdate opens the store page on Android or iOS.
 */
using UnityEngine;
using System.Collections;

public class GUIMiniUpdateSystem : MonoBehaviour {

	public GameObject feedbackPanel;
	public GameObject panel;
	public UITexture miniTexture;

	
		string packetName =  "com.brirevel.offroad";
	
	int bundleVersion;
	
	// Use this for initialization
	void Start () {




		if(Application.platform == RuntimePlatform.Android)
		{


			// A dotted version such as "1.4" compares by its first number.
			bundleVersion = System.Convert.ToInt32(Application.version.Split('.')[0]);


			StartCoroutine(ChechUpdate());
		
			
		}
	}
	

	
	IEnumerator ChechUpdate()
	{

			string imgUrl = "http://www.ixlavia.example/po/po_mini_update.png";
			
			WWW www = new WWW("http://www.ixlavia.example/po/po_mini_update.txt");
			
	

		yield return www;
		// A failed request leaves both panels as they are; non-numeric server text makes
		// Convert.ToInt32 throw, which ends the coroutine.
		if(string.IsNullOrEmpty(www.error))
		{
			Debug.Log("server "+www.text);

			int versionCode = System.Convert.ToInt32(www.text);
			Debug.Log("################ "+versionCode);
			
			// Example: version 3.1 against server text 4 shows the panel; against 3 it does not.
			if(bundleVersion<versionCode)
			{
				

				WWW img = new WWW(imgUrl);
				
				yield return img;
				
				miniTexture.mainTexture = img.texture;
				
				miniTexture.width =img.texture.width;
				miniTexture.height = img.texture.height;

					panel.SetActive(true);

					feedbackPanel.SetActive(false);

			}
			
			
		}
		
	}
	
	public void OnClickUpdate()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			
			Application.OpenURL("market://details?id="+packetName);
			
		} else if (Application.platform ==RuntimePlatform.IPhonePlayer)
		{
			
			Application.OpenURL("https://itunes.apple.com/app/idYOUR_APP_ID");
			
		}
	}
}
