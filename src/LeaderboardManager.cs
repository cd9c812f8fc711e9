/*
 * Sends a score to one of four forest-map leaderboards through NPBinding, with one static method
 * per map. Each method returns at once on any platform but Android and does not check whether the
 * user is signed in. The result arrives later in a callback that only logs. LeaderboardGUI also
 * reads these identifiers to open the matching leaderboard.
 */
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Common;
using UnityEngine;

public class LeaderboardManager : MonoBehaviour {

   
    /// <summary>
    /// These strings identify the leaderboards both when scores are sent here and when
    /// LeaderboardGUI opens them, so both sides change together.
    /// </summary>
    public static string LD_Forest_Map_01 = "LD_Forest_Map_01";
    public static string LD_Forest_Map_02 = "LD_Forest_Map_02";
    public static string LD_Forest_Map_03 = "LD_Forest_Map_03";
    public static string LD_Forest_Map_04 = "LD_Forest_Map_04";

    public static void Send_Forest_Map_01(long score)
    {
		// Outside Android the score is discarded, not stored for a later send.
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}

        // The callback logs only the identifier, not the error text it receives.
        NPBinding.GameServices.ReportScoreWithGlobalID(LD_Forest_Map_01, score, (bool _success, string _error) => {

            if (_success)
                Debug.Log("Score send " + LD_Forest_Map_01);
            else
                Debug.Log("Score error " + LD_Forest_Map_01);
        });
    }

    public static void Send_Forest_Map_02(long score)
    {
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}

        NPBinding.GameServices.ReportScoreWithGlobalID(LD_Forest_Map_02, score, (bool _success, string _error) => {

            if (_success)
                Debug.Log("Score send " + LD_Forest_Map_02);
            else
                Debug.Log("Score error " + LD_Forest_Map_02);
        });
    }

    public static void Send_Forest_Map_03(long score)
    {
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}

        NPBinding.GameServices.ReportScoreWithGlobalID(LD_Forest_Map_03, score, (bool _success, string _error) => {

            if (_success)
                Debug.Log("Score send " + LD_Forest_Map_03);
            else
                Debug.Log("Score error " + LD_Forest_Map_03);
        });
    }


    
    public static void Send_Forest_Map_04(long score)
    {
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}

        NPBinding.GameServices.ReportScoreWithGlobalID(LD_Forest_Map_04, score, (bool _success, string _error) => {

            if (_success)
                Debug.Log("Score send " + LD_Forest_Map_04);
            else
                Debug.Log("Score error " + LD_Forest_Map_04);
        });
    }

}
