/*
 * Every third start, compares the app's major version with a number fetched from a server. When
 * the server number is higher, it downloads an image and shows the update panel. ClickUpdate opens
 * the Android market page for packetName.
 */
using UnityEngine;
using System.Collections;

public class GUIUpdateSystem : MonoBehaviour {

	public string packetName;
	public GameObject panel;
	public UITexture updateImage;

	[Header("Version")]
	public int bundleVersion;

	// Use this for initialization
	void Start () {

		Debug.Log("V :"+Application.version);

		// A dotted version such as "1.4" compares by its first number.
		bundleVersion = System.Convert.ToInt32(Application.version.Split('.')[0]);
		
		
		if(UpdateCount())
		{
			StartCoroutine(ChechUpdate());
		}
	}
	
	IEnumerator ChechUpdate()
	{
		string imgUrl = "http://www.ixlavia.example/po/po_update.png";
		
		WWW www = new WWW("http://www.ixlavia.example/po/po_update.txt");



		yield return www;
		if(string.IsNullOrEmpty(www.error))
		{
			Debug.Log("server "+www.text);
		

			int versionCode = System.Convert.ToInt32(www.text);
			Debug.Log("################ "+versionCode);
			
			// Example: major version 3 against server text 4 shows the panel.
			if(bundleVersion<versionCode)
			{


				WWW img = new WWW(imgUrl);
				
				yield return img;


				updateImage.mainTexture = img.texture;

				updateImage.width =img.texture.width;
				updateImage.height = img.texture.height;
				panel.SetActive(true);
				
				
			}
			
			
		}
		
	}
	
	
	public void ClickCancel()
	{
		panel.SetActive(false);
	}
	
	public void ClickUpdate()
	{
		Application.OpenURL("market://details?id="+packetName);
		panel.SetActive(false);
		
	}
	
	bool UpdateCount()
	{
		bool output = false;
		
		// The counter in UPDTv2 defaults to 2. Starts 1, 4, 7 and so on run the check; the others
		// only count up, 0 to 1 and 1 to 2.
		int iTime =  PlayerPrefs.GetInt("UPDTv2",2);
		
		if(iTime==2)
		{
			output = true;
			PlayerPrefs.SetInt("UPDTv2",0);
		}else
		{
			iTime=iTime+1;
			PlayerPrefs.SetInt("UPDTv2",iTime);
		}
		
		return output;
	}
}
