/*
 * Shows the logout button only on Android or in the Windows editor and hides it on every other
 * platform, once at Start.
 */
using UnityEngine;

public class switchLogout : MonoBehaviour {

    public GameObject logoutButton;

	// Use this for initialization
	void Start () {
        Debug.Log("+++++++++++ "+Application.platform);
        if (Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.WindowsEditor)
        {
            logoutButton.SetActive(true);
        }
        else
        {
            logoutButton.SetActive(false);
        }

	}
	
}
