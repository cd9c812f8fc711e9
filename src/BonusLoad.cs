/*
 * Holds a body still until a mission starts, then lets it fall under physics, and raises the
 * static _OnErrorBonus event whenever it touches an object tagged ground.
 */
using UnityEngine;

public class BonusLoad : MonoBehaviour {

    public delegate void OnErrorBonus();
    static public event OnErrorBonus _OnErrorBonus;


    private void OnEnable()
    {
        Dorse._Mission_OnStart += Dorse__Mission_OnStart;
        
    }

    private void OnDisable()
    {
        Dorse._Mission_OnStart -= Dorse__Mission_OnStart;
    }

    private void Dorse__Mission_OnStart(int missionId, GameObject finishTarget)
    {
        Debug.Log("Connect");
        // Switching off kinematic and enabling gravity hands the body over to the physics
        // simulation.
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().useGravity = true;
        GetComponent<Rigidbody>().ResetCenterOfMass();
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "ground")
        {
            if (_OnErrorBonus != null)
            {
                _OnErrorBonus();
            }
        }

    }
}
