/*
 * Decides once, at Start, whether PINGroup is shown. It is active only when the car is not in
 * garage mode and GameDB.MissionMode is set.
 */
using UnityEngine;

public class PIN : MonoBehaviour {


    public GameObject PINGroup;

    void Start () {
        

        if (!gameObject.GetComponent<NWH.WheelController3D.CarController>().garageMode) {
            if (GameDB.MissionMode)
            {
                PINGroup.SetActive(true);
            }
            else {
                PINGroup.SetActive(false);
            }
        }
        else {
            PINGroup.SetActive(false);
        }
       
	}
	

}
