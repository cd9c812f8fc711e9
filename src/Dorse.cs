/*
 * Runs one delivery mission for the object holding this MissionKit and HingeJoint. OnStartMission
 * broadcasts the mission ID and finish target. Reaching an EndMissionPoint with the same ID
 * releases the load, raises the finish event and reports a success to MissionGUI. A ground hit by
 * the matching LoadItem instead destroys the joint and reports an error. onOff and errorMission
 * each block the other path, so this object reports to CheckMissions at most once.
 */
using UnityEngine;

public class Dorse : MonoBehaviour {

	public delegate void Mission_OnFinish(MissionKit missionKit);
	public static event Mission_OnFinish _Mission_OnFinish;

	public delegate void Mission_OnStart(int missionId,GameObject finishTarget);
	public static event Mission_OnStart _Mission_OnStart;

	public delegate void OnSuccesBonus();
	public static event OnSuccesBonus _OnSuccesBonus;

	public GameObject finishTarget;
	/// <summary>
	/// Set on delivery; later drop reports and repeat deliveries are ignored.
	/// </summary>
	private bool onOff;
	private bool errorMission;

	public GameObject startFlag;
	public GameObject finishFlag;

	void OnEnable(){
		LoadItem._OnErrorMission += new LoadItem.OnErrorMission (LoadItem__OnErrorMission);
	}

	void OnDisable(){
		LoadItem._OnErrorMission -= new LoadItem.OnErrorMission (LoadItem__OnErrorMission);
	}

	void LoadItem__OnErrorMission (MissionKit missionKit)
	{
		if (onOff) {
			return;
		}

		// Every LoadItem's drop report arrives here; only the one sharing this missionID counts.
		if (missionKit.missionID == GetComponent<MissionKit>().missionID){
			if(errorMission==false){
				errorMission=true;
				GetComponent<HingeJoint>().connectedBody=null;
				Destroy(GetComponent<HingeJoint>());
				// The error is counted before CheckMissions, so the result panel shown by the last
				// mission includes it.
				MissionGUI.instance.On_MissionError();
				MissionGUI.instance.CheckMissions();
			}
		}
	}

	public void OnStartMission(){

		if (_Mission_OnStart!=null) {
			_Mission_OnStart(GetComponent<MissionKit>().missionID,finishTarget);
		}
			
		startFlag.SetActive (false);
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag=="EndMissionPoint"){
			
			// Re-entering the end point after a delivery, or reaching it after the load dropped,
			// must not pay out.
			if (onOff || errorMission) {
				return;
			}

			if (GetComponent<MissionKit>().missionID==other.gameObject.GetComponent<MissionKit>().missionID)
			{
				finishFlag.SetActive(false);
				HingeJoint d = GetComponent<HingeJoint>();
				// Only detaches the load and keeps the joint, unlike the error path, which
				// destroys it.
				d.connectedBody=null;
				onOff = true;

				if (_Mission_OnFinish!=null) {
					_Mission_OnFinish(GetComponent<MissionKit>());
				}
					
				MissionGUI.instance.On_MissionEndPanel(GetComponent<MissionKit>());
				MissionGUI.instance.CheckMissions();
			}	
		} 
		else if (other.gameObject.tag == "EndBonusPoint")
		{
			// Each entry into an EndBonusPoint raises the bonus event, with no flag to stop
			// repeats.
			if (_OnSuccesBonus!=null) {
				_OnSuccesBonus();
			}
		}
	}
}
