using UnityEngine;

/// <summary>
/// Mission ID and coin reward; other components match on equal missionID.
/// </summary>
public class MissionKit : MonoBehaviour {
	
	  public int successCoin;
	  public int missionID;
}
