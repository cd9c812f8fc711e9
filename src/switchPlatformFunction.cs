/*
 * Shows logoutButton only when the app runs on the platform chosen in _platformSwitch, Android or
 * iPhone player, and hides it everywhere else, including the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class switchPlatformFunction : MonoBehaviour
{
    public enum platformSwitch
    {
        ANDROID_ON, IOS_ON
    }
   
    public platformSwitch _platformSwitch;
    public GameObject logoutButton;

    void Start()
    {
        // The platform is checked once in Start, so changing _platformSwitch later leaves the
        // button as it is.
        if (_platformSwitch == platformSwitch.ANDROID_ON)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                logoutButton.SetActive(true);
            }
            else
            {
                logoutButton.SetActive(false);
            }
        }
        else if (_platformSwitch == platformSwitch.IOS_ON)
        {
             if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                logoutButton.SetActive(true);
            }
            else
            {
                logoutButton.SetActive(false);
            }
        }
    }
}
