/*
 * Raises the static _OnStartLine event when a collider on the mask's layer enters the trigger, at
 * most once each time this component is enabled.
 */
using UnityEngine;

public class StartDedect : MonoBehaviour {

    public delegate void OnStartLine();
    static public event OnStartLine _OnStartLine;

    public LayerMask mask;
    bool eventon;

    private void OnEnable()
    {
        eventon = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == layermask_to_layer(mask))
        {
            if (!eventon)
            {
                eventon = true;
                if(_OnStartLine != null)
                    _OnStartLine();

                Debug.Log("OnStart");
            }
        }
    }

    public int layermask_to_layer(LayerMask layerMask)
    {
        // Returns the index of the highest set bit. Mask 256 (layer 8) shifts nine times and gives
        // 8, and a zero mask gives -1, so a mask with several layers matches only its top one.
        int layerNumber = 0;
        int layer = layerMask.value;
        while (layer > 0)
        {
            layer = layer >> 1;
            layerNumber++;
        }
        return layerNumber - 1;
    }
}
