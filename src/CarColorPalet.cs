/*
 * Paints the car body material with a palette colour stored per object under the object's name
 * plus _Color, falling back to defaultColorIndex. In garage mode it also listens to
 * GUICarColorButton, saving and applying each picked index. ExternalRefreshColor reapplies the
 * stored choice.
 */
using UnityEngine;
using System.Collections.Generic;
using NWH.WheelController3D;

public class CarColorPalet : MonoBehaviour {

    public Material carBody;
    public List<Color32> ColorPalet;
    public int defaultColorIndex;
    int saveindex;

    void OnDisable()
    {
           // Uses the same garage-mode test as OnEnable, so it only unsubscribes when a
           // subscription was made.
           if (GetComponent<CarController>().garageMode==true)
        {
            GUICarColorButton._ChangeCarColor -= GUICarColorButton__ChangeCarColor;
        }

    }

    void OnEnable()
    {


        saveindex = PlayerPrefs.GetInt(this.gameObject.name + "_Color", defaultColorIndex);

        carBody.SetColor("_Color", ColorPalet[saveindex]);

        if (GetComponent<CarController>().garageMode == true)
        {
            GUICarColorButton._ChangeCarColor += GUICarColorButton__ChangeCarColor;
        }
     }

    void GUICarColorButton__ChangeCarColor(int index)
    {
        PlayerPrefs.SetInt(this.gameObject.name + "_Color", index);
        carBody.SetColor("_Color", ColorPalet[index]);

    }

    public void ExternalRefreshColor()
    {
        saveindex = PlayerPrefs.GetInt(this.gameObject.name + "_Color", defaultColorIndex);

        carBody.SetColor("_Color", ColorPalet[saveindex]);
    }

}
