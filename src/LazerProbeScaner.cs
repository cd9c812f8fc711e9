/*
 * Edit-mode scanner that turns each direct child into a probe and raycasts along every probe's
 * forward axis, storing two points above each hit.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class LazerProbeScaner : MonoBehaviour {

    public float duplicateY = 5f;
    public List<Transform> ScanProbs;
    public List<Vector3> hitPoints;

    void OnEnable()
    {
        ScanProbs = new List<Transform>();

        for (int i = 0; i != transform.childCount; i++)
        {
            ScanProbs.Add(transform.GetChild(i));
        }
    }

    public void ShotScan()
    {
        for (int i = 0; i != ScanProbs.Count; i++)
        {
            RaycastHit hit;

            Vector3 Local_Forwards;
            Local_Forwards = ScanProbs[i].TransformDirection(Vector3.forward);

            if (Physics.Raycast(ScanProbs[i].position, Local_Forwards, out hit))
            {
                // hitPoints is never cleared here, so scans keep adding to it; a hit at height 1
                // adds points at 1.2 and 1 + duplicateY.
                hitPoints.Add(hit.point+new Vector3(0,0.2f,0));
                hitPoints.Add(hit.point + new Vector3(0, duplicateY, 0));
            }



        }
    }
}
