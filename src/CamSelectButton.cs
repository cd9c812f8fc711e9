/*
 * Raises the static _ChangeCam event on an OnClick message if any handler is subscribed.
 */
using UnityEngine;

public class CamSelectButton : MonoBehaviour {

    public delegate void ChangeCam();
    static public event ChangeCam _ChangeCam;

    void OnClick()
    {
        if (_ChangeCam != null)
        {
          _ChangeCam();
        }
      
    }
}
