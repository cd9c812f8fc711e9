/*
 * Starts the dorse's mission and moves it onto the pin. It then hinges kasaJoint to the pin's
 * Rigidbody and destroys itself, so this runs once.
 */
using UnityEngine;

public class JointConnector : MonoBehaviour {

	public HingeJoint kasaJoint;
	public GameObject dorse;
	public GameObject pointFlag;

	public void OnConnectJoint(GameObject pin){
		dorse.GetComponent<Dorse> ().OnStartMission();
		dorse.transform.position = pin.transform.position;
		kasaJoint.connectedBody = pin.GetComponent<Rigidbody> ();	
		pointFlag.SetActive (false);
		Destroy (gameObject);
	}
}
