using UnityEngine;

[ExecuteInEditMode]
public class ProbeReplace : MonoBehaviour {
    [Header("Ligt Probe Group")]
    public LightProbeGroup _ProbeGroup;
    public GameObject LazerScaner;
    public GameObject EndPoint;
    public float ScanSpeed;
    
    [Header("Start")]
    public bool start;
    

    //Editor Reset
    void OnEnable()
    {
		// Uses the first LightProbeGroup found in the scene. It throws if the scene has none.
		_ProbeGroup = FindObjectOfType<LightProbeGroup>().GetComponent<LightProbeGroup>();
    }

	public void Update()
	{
        // The scan steps on within the same frame until it reaches the end. A ScanSpeed of zero or
        // below never arrives.
        while(start)
        {
            // ScanSpeed is the step distance for each pass, not a speed per second.
            LazerScaner.transform.localPosition = Vector3.MoveTowards(LazerScaner.transform.localPosition, EndPoint.transform.localPosition, ScanSpeed);

            float hitPointLength = Vector3.Distance(LazerScaner.transform.localPosition, EndPoint.transform.localPosition);

            LazerScaner.GetComponent<LazerProbeScaner>().ShotScan();

            // Once the scanner is within 0.5 of the end, every collected point replaces the
            // group's probe positions.
            if (hitPointLength<0.5f)
            {
                start = false;
                _ProbeGroup.probePositions = LazerScaner.GetComponent<LazerProbeScaner>().hitPoints.ToArray();
            }

        }
	}

}
