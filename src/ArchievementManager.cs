/*
 * Reports achievement progress to the native game services through NPBinding and opens the
 * achievements screen. Every method returns at once on any platform other than Android. The report
 * methods also return when the local user is not signed in, so those calls are silently dropped.
 * The seven map methods send 100.0 for a fixed identifier, while Challenge_Set sends a value from
 * the caller. Results arrive later in a callback that only logs, and Garage calls the map methods
 * when a level is opened.
 */
using UnityEngine;
using UnityEngine.UI;

using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Common;

public class ArchievementManager : MonoBehaviour {

    /// <summary>
    /// These strings are sent as global identifiers, so changing one changes which achievement its
    /// method reports to.
    /// </summary>
    public static string ForestMap01 = "ForestMap01";
    public static string ForestMap02 = "ForestMap02";
    public static string ForestMap03 = "ForestMap03";
    public static string ForestMap04 = "ForestMap04";
    public static string MissionMap01 = "MissionMap01";
    public static string MissionMap02 = "MissionMap02";
    public static string MissionMap03 = "MissionMap03";
    /// <summary>
    /// CHALLENGE is the only identifier reported with a variable value, by Challenge_Set.
    /// </summary>
    public static string CHALLENGE = "CHALLENGE";


    public static void OpenedForest_Map01()
    {
		// Only Android reaches the game services; in the editor and on other platforms the call
		// does nothing.
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}

        // Reporting is skipped, not queued, when nobody is signed in, so progress earned while
        // signed out is never sent by this call.
        if (!NPBinding.GameServices.LocalUser.IsAuthenticated)
            return;

        Debug.Log("ArchievementManager " + ForestMap01);
        // 100.0 is the full-progress value every map method uses. The callback runs later, and a
        // failure is only logged with the service's error text.
        NPBinding.GameServices.ReportProgressWithGlobalID(ForestMap01, 100.0, (bool _status, string _error) => {

            if (_status)
                Debug.Log("Success Send");
            else
                Debug.Log("Error ForestMap01 = " + _error);
        });
    }

    public static void OpenedForest_Map02()
    {
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}

        if (!NPBinding.GameServices.LocalUser.IsAuthenticated)
            return;

        Debug.Log("ArchievementManager " + ForestMap02);
        NPBinding.GameServices.ReportProgressWithGlobalID(ForestMap02, 100.0, (bool _status, string _error) => {

            if (_status)
                Debug.Log("Success Send");
            else
                Debug.Log("Error ForestMap02 = " + _error);
        });
    }

    public static void OpenedForest_Map03()
    {
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}

        if (!NPBinding.GameServices.LocalUser.IsAuthenticated)
            return;

        Debug.Log("ArchievementManager " + ForestMap03);
        NPBinding.GameServices.ReportProgressWithGlobalID(ForestMap03, 100.0, (bool _status, string _error) => {

            if (_status)
                Debug.Log("Success Send");
            else
                Debug.Log("Error ForestMap03 = " + _error);
        });
    }

    public static void OpenedForest_Map04()
    {
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}

        if (!NPBinding.GameServices.LocalUser.IsAuthenticated)
            return;

        Debug.Log("ArchievementManager " + ForestMap04);
        NPBinding.GameServices.ReportProgressWithGlobalID(ForestMap04, 100.0, (bool _status, string _error) => {

            if (_status)
                Debug.Log("Success Send");
            else
                Debug.Log("Error ForestMap04 = " + _error);
        });
    }

    public static void OpenedMission_Map01()
    {
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}

        if (!NPBinding.GameServices.LocalUser.IsAuthenticated)
            return;

        Debug.Log("ArchievementManager " + MissionMap01);
        NPBinding.GameServices.ReportProgressWithGlobalID(MissionMap01, 100.0, (bool _status, string _error) => {

            if (_status)
                Debug.Log("Success Send");
            else
                Debug.Log("Error MissionMap01 = " + _error);
        });
    }

    public static void OpenedMission_Map02()
    {
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}

        if (!NPBinding.GameServices.LocalUser.IsAuthenticated)
            return;

        Debug.Log("ArchievementManager " + MissionMap02);
        NPBinding.GameServices.ReportProgressWithGlobalID(MissionMap02, 100.0, (bool _status, string _error) => {

            if (_status)
                Debug.Log("Success Send");
            else
                Debug.Log("Error MissionMap02 = " + _error);
        });
    }

    public static void OpenedMission_Map03()
    {
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}

        if (!NPBinding.GameServices.LocalUser.IsAuthenticated)
            return;

        Debug.Log("ArchievementManager " + MissionMap03);
        NPBinding.GameServices.ReportProgressWithGlobalID(MissionMap03, 100.0, (bool _status, string _error) => {
            if (_status)
                Debug.Log("Success Send");
            else
                Debug.Log("Error MissionMap03 = " + _error);
        });
    }

    public static void ShowAchievementsUI()
    {
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}

        // Unlike the report methods, this checks no sign-in, and the callback only logs the error
        // string it receives.
        NPBinding.GameServices.ShowAchievementsUI((string _error) => {
            Debug.Log(string.Format("Error ShowAchievementsUI = " + _error));
        });
    }

    public static void Challenge_Set(double levelNo)
    {
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}

        if (!NPBinding.GameServices.LocalUser.IsAuthenticated)
            return;

        Debug.Log("ArchievementManager " + CHALLENGE);
        // Dividing by 100 and multiplying back leaves levelNo unchanged apart from floating-point
        // rounding. For example, levelNo 37 gives 0.37 and then 37.0, on the same scale where the
        // map methods send 100.0.
        double values = (levelNo / 100.0d) * 100.0d;
        NPBinding.GameServices.ReportProgressWithGlobalID(CHALLENGE, values, (bool _status, string _error) => {
            if (_status)
                Debug.Log("Success Send");
            else
                Debug.Log("Error CHALLENGE = " + _error);
        });
    }

}
