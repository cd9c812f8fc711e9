/*
 * Shows a leaderboard menu panel and opens the native leaderboard screen for one of four forest
 * maps through NPBinding. instance is set in Awake so Garage can open the panel through
 * LeaderboardGUI.instance. Each open call uses the weekly time scope and only logs errors.
 */
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Common;
using UnityEngine;

public class LeaderboardGUI : MonoBehaviour
{

    /// <summary>
    /// Holds the last LeaderboardGUI to run Awake. It stays null until one has, so callers need one
    /// in a loaded scene.
    /// </summary>
    public  static LeaderboardGUI instance;
    public GameObject panel;

    /// <summary>
    /// All four leaderboards open on this same weekly scope, and no method here changes it.
    /// </summary>
    private eLeaderboardTimeScope m_timeScope = eLeaderboardTimeScope.WEEK;


    public void OpenLeaderBoardGUI()
    {
        panel.SetActive(true);
    }

    public void ClosePanel()
    {
        panel.SetActive(false);
    }

    void Awake()
    {
        instance = this;
    }

    public void Open_LD_Forest_Map_01()
    {
        // No platform or sign-in check is made here, unlike LeaderboardManager's senders; errors
        // only reach the log.
        NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(LeaderboardManager.LD_Forest_Map_01, m_timeScope, (string _error) => {

            Debug.Log("Open Leaderboard Error :" + _error);
        });
    }

    public void Open_LD_Forest_Map_02()
    {
        NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(LeaderboardManager.LD_Forest_Map_02, m_timeScope, (string _error) => {

            Debug.Log("Open Leaderboard Error :" + _error);
        });
    }

    public void Open_LD_Forest_Map_03()
    {
        NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(LeaderboardManager.LD_Forest_Map_03, m_timeScope, (string _error) => {

            Debug.Log("Open Leaderboard Error :" + _error);
        });
    }

    public void Open_LD_Forest_Map_04()
    {
        NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(LeaderboardManager.LD_Forest_Map_04, m_timeScope, (string _error) => {

            Debug.Log("Open Leaderboard Error :" + _error);
        });
    }

}
