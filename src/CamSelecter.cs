/*
 * Cycles through a list of camera objects, activating only the selected one, showing its name on a
 * label and saving its index under the CAM PlayerPrefs key. Each CamSelectButton click advances
 * the selection through NextCam.
 */
using UnityEngine;
using System.Collections.Generic;

public class CamSelecter : MonoBehaviour {

    public List<GameObject> camList;
    public UILabel camName;
    int camIndex;

    void Awake()
    {
      // Read in Awake so Start can activate the saved camera.
      camIndex = PlayerPrefs.GetInt("CAM");

        CamSelectButton._ChangeCam += CamSelectButton__ChangeCam;
    }

    public void OnDestroy()
    {
        CamSelectButton._ChangeCam -= CamSelectButton__ChangeCam;
    }

   void CamSelectButton__ChangeCam()
    {
        NextCam();
    }

    void Start()
    {
        camName = GameObject.Find("cam_name").GetComponent<UILabel>();
       for (int i = 0; i != camList.Count;i++)
       {
        camList[i].SetActive(false);
       }
        camList[camIndex].SetActive(true);
        camName.text = camList[camIndex].name;
    }

    public void NextCam()
    {

        // With three cameras, index 2 wraps back to 0; any lower index steps up by one.
        if(camIndex==camList.Count-1)
        {
            camIndex=0;
        }else
        {
            camIndex++;
        }

        for(int i = 0; i != camList.Count;i++)
        {
        camList[i].SetActive(false);
        }

        camList[camIndex].SetActive(true);
        camName.text = camList[camIndex].name;
        PlayerPrefs.SetInt("CAM",camIndex);


    }

}
