/*
 * On click, shows whether the Unity Ads placement is ready, then calls Advertisement.Show either
 * way; Sresult shows a given ShowResult as a message.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class TestPromo : MonoBehaviour {

    string placementID = "defaultPlc";
	// Use this for initialization
	void Start () {
	
	}
	
	public void _OnClick()
    {

        Debug.Log("Click Promo");
        NativeMessage.instance.ShowMessage(Advertisement.IsReady(placementID).ToString());

        Debug.Log(Advertisement.IsReady(placementID));

        Advertisement.Show(placementID);


    }

    public void Sresult(ShowResult res)
    {
        NativeMessage.instance.ShowMessage("Res : "+res.ToString());
    }
	
}
