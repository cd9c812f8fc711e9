/*
 * Hands this pin to any JointConnector-tagged trigger it enters.
 */
using UnityEngine;

public class JointPin : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag=="JointConnector"){
			other.gameObject.GetComponent<JointConnector>().OnConnectJoint(gameObject);
		}
	}
}
