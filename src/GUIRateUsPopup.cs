using UnityEngine;

/// <summary>
/// Shows the rating prompt when the "OC" counter is 3, 10, 20 or 30.
/// Each start on which the prompt is not due adds one to the counter.
/// </summary>
public class GUIRateUsPopup : MonoBehaviour {

	public GameObject RtUspanel;

	string packetName = "com.brirevel.offroad";

	// Use this for initialization
	void Start () {

		if(PlayerPrefs.GetInt("OC",0)==3)
		{

			RtUspanel.SetActive(true);
			return;
		}

		if(PlayerPrefs.GetInt("OC",0)==10)
		{
			
			RtUspanel.SetActive(true);
			return;
		}

		if(PlayerPrefs.GetInt("OC",0)==20)
		{
			
			RtUspanel.SetActive(true);
			return;
		}

		if(PlayerPrefs.GetInt("OC",0)==30)
		{
			
			RtUspanel.SetActive(true);
			return;
		}

		PlayerPrefs.SetInt("OC",PlayerPrefs.GetInt("OC",0)+1);
	
	}

	public void ClickGo()
	{
		// An unanswered prompt keeps the counter, so it shows again on the next start.
		PlayerPrefs.SetInt("OC",PlayerPrefs.GetInt("OC",0)+1);
		RtUspanel.SetActive(false);

		if(Application.platform == RuntimePlatform.Android)
		{
			
			Application.OpenURL("market://details?id="+packetName);
			
		} else if (Application.platform ==RuntimePlatform.IPhonePlayer)
		{
			
			Application.OpenURL("https://itunes.apple.com/app/idYOUR_APP_ID");
			
		}
	}

	public void ClickClose()
	{
		PlayerPrefs.SetInt("OC",PlayerPrefs.GetInt("OC",0)+1);
		RtUspanel.SetActive(false);
	}
}
