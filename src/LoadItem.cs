/*
 * Reports a dropped load. The first ground collision raises _OnErrorMission with this MissionKit,
 * which Dorse and MissionNavigation handle. When a mission with the same ID starts, gravity is
 * switched off for 0.15 s. It is then restored and the centre of mass is recomputed.
 */
using UnityEngine;

public class LoadItem : MonoBehaviour {

	public delegate void OnErrorMission(MissionKit missionKit);
	public static event OnErrorMission _OnErrorMission;

	private bool coll;
	void Start(){
		Dorse._Mission_OnStart += new Dorse.Mission_OnStart (Dorse__Mission_OnStart);
	}

	void OnDestroy(){
		Dorse._Mission_OnStart -= new Dorse.Mission_OnStart (Dorse__Mission_OnStart);
	}

	void Dorse__Mission_OnStart (int missionId, GameObject finishTarget)
	{
		if (GetComponent<MissionKit> ().missionID == missionId) {
			GetComponent<Rigidbody> ().useGravity = false;
			Invoke ("InvokeGravity", 0.15f);
		}
	}

	void InvokeGravity(){
		GetComponent<Rigidbody> ().useGravity = true;
		GetComponent<Rigidbody> ().ResetCenterOfMass();
	}

	void OnCollisionEnter(Collision collision){
		if (collision.gameObject.tag == "ground" ) {
			if (coll == false) {
				if (_OnErrorMission!=null) {
					_OnErrorMission(GetComponent<MissionKit>());
				}

				coll = true;
			}
		}
	}
}
