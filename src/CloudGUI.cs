/*
 * Drives the sign-in button for the platform game service, together with the icons, alias label
 * and cloud popup around it. Start reads the current sign-in state: a signed-in user gets the
 * alias shown and cloud storage initialised, and otherwise AUTO_LOGIN decides whether to sign in
 * at once. RunLogin is the shared path: signed in, it opens the sync popup; signed out, it starts
 * authentication. That callback stores AUTO_LOGIN, initialises cloud storage and may open the
 * leaderboard or achievements. A successful key-value store initialisation marks cloud sync valid
 * through CloudAPI.
 */
using UnityEngine;

public class CloudGUI : MonoBehaviour
{


    /// <summary>
    /// Set in Awake, so the last CloudGUI to wake is the one other scripts reach.
    /// </summary>
    public static CloudGUI instance;   
    [Header("GUI")]
    public UILabel userAlias;
    public UILabel loginLabel;
    public CloudPopup cloudPopup;    
    public GameObject logOutButton;

    [Header("Icons")]
    public GameObject waitIcon;
    public GameObject onIcons;
    public GameObject offIcons;
    public GameObject tutorialObj;

    [Header("External Restore")]
    public GameObject restoreWait;
    public GameObject shopPanel;
    public BoxCollider restoreCollider;

    public Color32 normColor;
    public Color32 loadingColor;

    bool cloudStatus = false;
    /// <summary>
    /// RunLogin and ExternalRestore branch on this flag rather than querying the service.
    /// </summary>
    public bool loginStatus = false;

    /// <summary>
    /// These flags let a sign-in started from the leaderboard or achievements button open that
    /// screen afterwards.
    /// </summary>
    [HideInInspector]
    public bool loginForLeaderboard;
    [HideInInspector]
    public bool loginForArchievement;

    void Awake()
    {
        instance = this;
    }

    void OnIcons()
    {
        logOutButton.SetActive(true);
        onIcons.SetActive(true);
        offIcons.SetActive(false);

      

        // FT stays 0 until RunLogin opens the popup while signed in, so the tutorial hint shows on
        // each online refresh before that.
        if (PlayerPrefs.GetInt("FT") == 0)
        {
            tutorialObj.SetActive(true);
        }

    }

    void OffIcons()
    {
        logOutButton.SetActive(false);
        onIcons.SetActive(false);
        offIcons.SetActive(true);
    }

    void OnEnable()
    {
        // The event is static, so OnDisable removes the handler to keep callbacks from reaching a
        // disabled component.
        VoxelBusters.NativePlugins.CloudServices.KeyValueStoreDidInitialiseEvent += CloudServices_KeyValueStoreDidInitialiseEvent;
    }

    void OnDisable()
    {
        VoxelBusters.NativePlugins.CloudServices.KeyValueStoreDidInitialiseEvent -= CloudServices_KeyValueStoreDidInitialiseEvent;
    }

    void CloudServices_KeyValueStoreDidInitialiseEvent(bool _success)
    {

        // Only a success writes CL_OK, so a later failure leaves an earlier success in place.
        cloudStatus = _success;
        if (_success)
        {
            // Kullanici kabul etmediginde Clud Sync. yetkili olamaz
            CloudAPI.SetCloudValid();
        }
    }

    void Start()
    {
        if (NPBinding.GameServices.LocalUser.IsAuthenticated)
        {
            loginStatus = true;
            Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser.ToString());
            userAlias.text = NPBinding.GameServices.LocalUser.Alias;
            loginLabel.color = normColor;            
            loginLabel.gameObject.SetActive(false);
            userAlias.gameObject.SetActive(true);
            waitIcon.SetActive(false);

            // Online olduguna dair sembol
            OnIcons();

            // Init Cloud
            InitCloud();

        }
        else
        {



            // Offline olduguna dair sembol
            OffIcons();


            loginStatus = false;

            // AUTO_LOGIN becomes 1 after sign-in and 0 after sign-out, so a user who signed out is
            // not re-authenticated on the next start.
            if (PlayerPrefs.GetInt("AUTO_LOGIN", 0) == 1)
            {
                RunLogin();
            }

        }

    }

    public void ClickLogOut()
    {
        waitIcon.SetActive(true);
        NPBinding.GameServices.LocalUser.SignOut(OnLogOut);
    }

    // Logut Complete
    private void OnLogOut(bool _success, string _error)
    {
        if (_success)
        {
            loginStatus = false;

            

            loginLabel.gameObject.SetActive(true);
            userAlias.gameObject.SetActive(false);
            waitIcon.SetActive(false);

            // Offline olduguna dair sembol
            OffIcons();

            PlayerPrefs.SetInt("AUTO_LOGIN", 0);
        }   
        else
        {
            waitIcon.SetActive(false);
            NativeMessage.instance.ShowMessage("Logout Error \n"+_error);
        }                
    }

    void AuthenticateLogin(bool _success, string _error)
    {
        if (_success)
        {

            loginStatus = true;

            Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser.ToString());
            userAlias.text = NPBinding.GameServices.LocalUser.Alias;
            loginLabel.color = normColor;            

            loginLabel.gameObject.SetActive(false);
            userAlias.gameObject.SetActive(true);
            waitIcon.SetActive(false);

            PlayerPrefs.SetInt("AUTO_LOGIN", 1);

            // Init Cloud
            InitCloud();

            // Online olduguna dair sembol
            OnIcons();

            //Login + auto show
            if (loginForLeaderboard)
            {
                // Leaderboard wins if both flags are set; the flag is cleared first so a later
                // sign-in does not reopen it.
                loginForLeaderboard = false;
                LeaderboardGUI.instance.OpenLeaderBoardGUI();
            }
            else if (loginForArchievement)
            {
                loginForArchievement = false;
                ArchievementManager.ShowAchievementsUI();
            }


        }
        else
        {
            // Offline olduguna dair sembol
            OffIcons();

            loginStatus = false;
            loginLabel.color = normColor;

            waitIcon.SetActive(false);
            Debug.Log("Sign-In Failed with error " + _error);
            NativeMessage.instance.ShowMessage("Login Error \n" + _error);
        }
    }

    void InitCloud()
    {
        NPBinding.CloudServices.Initialise();
    }

    /// <summary>
    /// A manual click clears both flags, so signing in here never jumps to another screen.
    /// </summary>
    void OnClick()
    {
        // Manuel Login...
        loginForLeaderboard = false;
        loginForArchievement = false;


        RunLogin();


    }

    void RunLogin()
    {
        if (loginStatus)
        {
            // Online, cloud sync
            cloudPopup.OpenPopup();

            PlayerPrefs.SetInt("FT", 1);
            tutorialObj.SetActive(false);
        }
        else
        {
            // Offline, login 
            waitIcon.SetActive(true);
            loginLabel.color = loadingColor;
            NPBinding.GameServices.LocalUser.Authenticate(AuthenticateLogin);
        }
    }




    void CloseExternalRestore()
    {
        restoreWait.SetActive(false);
        shopPanel.SetActive(false);

        restoreCollider.enabled = true;
    }

    // IAP - Yeniden satın al "Restore" icin GUI buttonu
    public void ExternalRestore()
    {
        if (loginStatus)
        {
            restoreCollider.enabled = false;

            restoreWait.SetActive(true);
            // The overlay closes after a fixed three seconds, with the collider disabled meanwhile
            // to block repeat taps.
            Invoke("CloseExternalRestore", 3.0f);

            CloudAPI.SyncData();
        }
        else
        {
            // When signed out, a restore tap only starts sign-in, and a second tap is needed to
            // sync.
            RunLogin();
        }
          

    }

    public void ExternalLogin_Leaderboard()
    {
        // Manuel Login...
        loginForLeaderboard = true;
        loginForArchievement = false;

      

        RunLogin();

    }

    public void ExternalLogin_Archievement()
    {
        // Manuel Login...
        loginForLeaderboard = false;
        loginForArchievement = true;
    

        RunLogin();

    }
}
