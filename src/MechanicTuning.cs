/*
 * Keeps a list of wheel controllers in step with four 0..1 tuning values (radius, spring length,
 * spring strength and rim offset), and stores those values in PlayerPrefs under keys prefixed by
 * MDefault.KEY. Awake loads the saved values, falling back to MDefault, caches a copy of each and
 * pushes the scaled results to every wheel. Update compares each field with its cached copy every
 * frame and re-pushes only the setting that changed. Start hands this instance to GUITuning so the
 * UI can edit the fields. SetDefaults and SaveSetting write PlayerPrefs, and Update applies the
 * resulting field values on the next frame.
 */
using System.Collections.Generic;
using UnityEngine;
using NWH.WheelController3D;


/// <summary>
/// MDefault holds the fallback values Awake uses when PlayerPrefs has no saved entry, and the
/// values SetDefaults resets to. KEY keeps one set of saved entries apart from another.
/// </summary>
[System.Serializable]
public class MechanicDefault
{
	public string KEY;
	public float wheelRadius;
	public float wheelOfset;
	public float springLength;
	public float springStrength;
}

public class MechanicTuning : MonoBehaviour {

	[Header("Defaults")]
	public MechanicDefault MDefault;
	[Space(20)]
	[Header("WheelController")]
	public List<WheelController> Wc;

	/// <summary>
	/// The Range attribute only limits the inspector slider, so values loaded from PlayerPrefs or
	/// set from code are not clamped.
	/// </summary>
	[Header("Wheel Radius")]
	[Range(0.0f, 1.0f)]
	public float wheelRadius;
	public float minRadius;
	public float maxRadius;

	[Header("Spring Length")]
	[Range(0.0f, 1.0f)]
	public float springLength;
	public float minSpringLength;
	public float maxSpringLength;

	[Header("Spring Strength")]
	[Range(0.0f, 1.0f)]
	public float springStrength;
	public float minSpringStrength;
	public float maxSpringStrength;

	[Header("Wheel Offset")]
	[Range(0.0f, 1.0f)]
	public float wheelOfset;
	public float maxOffset;

	float diff;
	/// <summary>
	/// These hold the values last pushed to the wheels, and Update compares the public fields
	/// against them to detect edits.
	/// </summary>
	float tempRadius;
	float tempSpringLength;
	float tempSpringStrength;
	float tempWheelOffse;

	public float CurrentRadius
	{
		get
		{
			// maxRadius is the span added above minRadius, not an upper bound: wheelRadius 0.5,
			// maxRadius 0.2 and minRadius 0.3 give 0.5*0.2+0.3 = 0.4.
			float tr = wheelRadius * maxRadius;
			return tr + minRadius;
		}
	}

	void Awake()
	{
		wheelRadius = PlayerPrefs.GetFloat(MDefault.KEY + "wheelRadius",MDefault.wheelRadius);
		springLength = PlayerPrefs.GetFloat(MDefault.KEY + "springLength", MDefault.springLength);
		springStrength = PlayerPrefs.GetFloat(MDefault.KEY + "springStrength", MDefault.springStrength);
		wheelOfset = PlayerPrefs.GetFloat(MDefault.KEY + "wheelOfset", MDefault.wheelOfset);

		tempRadius	= wheelRadius;
		tempSpringLength = springLength;
		tempSpringStrength = springStrength;
		tempWheelOffse = wheelOfset;

		// Wc must be assigned, and every wheel gets the same values, with its visual scaled
		// uniformly by the radius itself.
		for(int i =0;i!=Wc.Count;i++)
		{
			Wc[i].wheel.tireRadius = CurrentRadius;
			Wc[i].radius = CurrentRadius;
			Wc[i].springLength = springLength * maxSpringLength + minSpringLength;
			Wc[i].springMaximumForce = springStrength * maxSpringStrength + minSpringStrength;
			Wc[i].rimOffset = wheelOfset * maxOffset;
			Wc[i].Visual.transform.localScale = new Vector3(CurrentRadius, CurrentRadius, CurrentRadius);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (tempRadius != wheelRadius)
		{
			tempRadius	= wheelRadius;
			for(int i =0;i!=Wc.Count;i++)
			{
				Wc[i].wheel.tireRadius = CurrentRadius;
				Wc[i].radius = CurrentRadius;
				// Only a radius change calls ResetSetting and Restart on each wheel; the other
				// three settings are assigned directly.
				Wc[i].wheel.ResetSetting(Wc[i]);
				Wc[i].Restart();
				Wc[i].Visual.transform.localScale = new Vector3(CurrentRadius, CurrentRadius, CurrentRadius);
			}
		}

		if (tempSpringLength != springLength)
		{
			tempSpringLength = springLength;
			for(int i =0;i!=Wc.Count;i++)
			{
				Wc[i].springLength = springLength * maxSpringLength + minSpringLength;

			}
		}

		if (tempSpringStrength != springStrength)
		{
			tempSpringStrength	= springStrength;
			for(int i =0;i!=Wc.Count;i++)
			{
				Wc[i].springMaximumForce = springStrength * maxSpringStrength + minSpringStrength;
			}
		}

		if (tempWheelOffse != wheelOfset)
		{
			tempWheelOffse	= wheelOfset;
			for(int i =0;i!=Wc.Count;i++)
			{
				Wc[i].rimOffset = wheelOfset * maxOffset;
			}
		}
	}

	void Start()
	{
		if (GUITuning.instance != null)
		{
			GUITuning.instance.MTuning = this;
		}
	}

	/// <summary>
	/// The wheels pick up the defaults on the next Update, for each field that now differs from its
	/// cached copy.
	/// </summary>
	public void SetDefaults()
	{
		PlayerPrefs.SetFloat(MDefault.KEY + "wheelRadius",MDefault.wheelRadius);
		PlayerPrefs.SetFloat(MDefault.KEY + "springLength", MDefault.springLength);
		PlayerPrefs.SetFloat(MDefault.KEY + "springStrength", MDefault.springStrength);
		PlayerPrefs.SetFloat(MDefault.KEY + "wheelOfset", MDefault.wheelOfset);

		wheelRadius = MDefault.wheelRadius;
		springLength = MDefault.springLength;
		springStrength = MDefault.springStrength;
		wheelOfset = MDefault.wheelOfset;
	}

	/// <summary>
	/// Writes the current fields without touching the wheels; values left unsaved are replaced by
	/// the stored ones on the next Awake.
	/// </summary>
	public void SaveSetting()
	{
		PlayerPrefs.SetFloat(MDefault.KEY + "wheelRadius",wheelRadius);
		PlayerPrefs.SetFloat(MDefault.KEY + "springLength", springLength);
		PlayerPrefs.SetFloat(MDefault.KEY + "springStrength", springStrength);
		PlayerPrefs.SetFloat(MDefault.KEY + "wheelOfset", wheelOfset);
	}
}
