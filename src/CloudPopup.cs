/*
 * Shows the signed-in alias and the last sync date, and runs a manual sync. ClickSyncCloud locks
 * the button and runs CloudAPI.SyncData. Three seconds later, InvokeEndSync unlocks it, shows the
 * newly stored date and closes the panel.
 */
using UnityEngine;

public class CloudPopup : MonoBehaviour
{

    [Header("GUI")]
    public GameObject bodyPanel;
    public UILabel user_name;
    public UILabel last_update;
    public BoxCollider buttonCollider;
    public UISprite buttonSprite;
    public UILabel titleLB;

    public GameObject waitIcon;
    public Color32 waitColor;

    public void OpenPopup()
    {
        user_name.text = NPBinding.GameServices.LocalUser.Alias;
        bodyPanel.SetActive(true);
        last_update.text = CloudAPI.GetLastUpdate();
    }

    public void ClosePopup()
    {
        bodyPanel.SetActive(false);
    }

    public void ClickSyncCloud()
    {
        waitIcon.SetActive(true);
        buttonSprite.color = waitColor;
        buttonCollider.enabled = false;
        last_update.text = "Wait...";

        CloudAPI.SyncData();
        // A fixed timer, not a completion signal from the store.
        Invoke("InvokeEndSync",3);
    }

    void InvokeEndSync()
    {
        waitIcon.SetActive(false);
        buttonSprite.color = Color.white;
        buttonCollider.enabled = true;

        last_update.text = CloudAPI.GetLastUpdate();
        bodyPanel.SetActive(false);
    }

}
