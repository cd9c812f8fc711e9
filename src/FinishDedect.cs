/*
 * Fires the static _OnFinishLine event once per enable, when a collider on the layer picked in
 * mask enters this trigger; OnEnable re-arms it.
 */
using UnityEngine;

public class FinishDedect : MonoBehaviour {

    public LayerMask mask;

    public delegate void OnFinishLine();
    public static event OnFinishLine _OnFinishLine;


    bool eventon;

    private void OnEnable()
    {
        eventon = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == layermask_to_layer(mask) && !eventon)
        {
            eventon = true;

            if (_OnFinishLine != null)
            {
                _OnFinishLine();
            }

            Debug.Log("OnFinish");
        }
    }


    /// <summary>
    /// Counts right shifts until the mask is zero, giving the index of its highest set bit. For
    /// example, 256 takes 9 shifts and gives 8, and an empty mask gives -1.
    /// </summary>
    public int layermask_to_layer(LayerMask layerMask) {
        int bitmask = layerMask.value;
        int result = 0;
        while( bitmask > 0 ) {
            bitmask = bitmask >> 1;
            result ++;
        }
        return result-1;
    }

}
