/*
 * Shows a rate-for-coins button until it has been used once, tracked by the RTUS preference. Using
 * it opens the Android market page, grants 10000 coins and swaps to the static panel.
 */
using UnityEngine;

public class GUIRateUsToglePanel : MonoBehaviour {


	public GameObject rtusAddCoin;
	public GameObject rtusStatic;

	string packetName = "com.brirevel.offroad";

	// Use this for initialization
	void Start () {
	

		if(PlayerPrefs.GetInt("RTUS",0)==0)
		{
			rtusAddCoin.SetActive(true);
			rtusStatic.SetActive(false);
		}else
		{
			rtusStatic.SetActive(true);
			rtusAddCoin.SetActive(false);
			
		}


	}

	public void ClickRtUsAddCoin()
	{
		Application.OpenURL("market://details?id="+packetName);
		GameDB.instance._AddCoin(10000);
		PlayerPrefs.SetInt("RTUS",1);

		rtusStatic.SetActive(true);
		rtusAddCoin.SetActive(false);
	}
}
