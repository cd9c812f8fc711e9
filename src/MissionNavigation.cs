/*
 * Points a pointer object at the current mission's finish target. A start event stores the target
 * and shows the pointer. A finish or load-drop event clears the target and hides the pointer.
 * While a mission runs, Update turns the pointer toward the target each frame.
 */
using UnityEngine;

public class MissionNavigation : MonoBehaviour
{
    private bool enMission;
    private Transform target;

    public GameObject pointer;
    void Awake()
    {
        // Hidden from the start, so it only appears once a mission begins.
        pointer.SetActive(false);
         
    }

    void Start ()
    {
        Dorse._Mission_OnFinish += new Dorse.Mission_OnFinish(Dorse__Mission_OnFinish);
        Dorse._Mission_OnStart += new Dorse.Mission_OnStart(Dorse__Mission_OnStart);
        LoadItem._OnErrorMission += new LoadItem.OnErrorMission(LoadItem__OnErrorMission);
		
    }
    void OnDestroy()
	{
        Dorse._Mission_OnFinish -= new Dorse.Mission_OnFinish(Dorse__Mission_OnFinish);
        Dorse._Mission_OnStart -= new Dorse.Mission_OnStart(Dorse__Mission_OnStart);
        LoadItem._OnErrorMission -= new LoadItem.OnErrorMission(LoadItem__OnErrorMission);
    }

    /// <summary>
    /// Clears on any mission's drop; no missionID is compared here.
    /// </summary>
    void LoadItem__OnErrorMission(MissionKit missionKit)
    {
        target = null;
        enMission = false;
        pointer.SetActive(false);
    }

    void Dorse__Mission_OnStart(int missionId, GameObject finishTarget) //GÖREV BAŞLADI
    {
        target = finishTarget.transform;
        enMission = true;
        pointer.SetActive(true);
    }

    void Dorse__Mission_OnFinish(MissionKit missionKit)//GÖREV BİTTİ
    {
        target = null;
        enMission = false;
        pointer.SetActive(false);
    }

    void Update ()
	{
        if (enMission)
        {            
            pointer.transform.LookAt(target);
        }

    }
}
