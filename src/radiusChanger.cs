/*
 * Drives wheel controller settings from 0..1 sliders without PlayerPrefs. Awake caches the
 * inspector values and applies radius, spring length and rim offset to every wheel. Update then
 * re-applies any setting whose field differs from its cached copy. Spring strength is set only in
 * Update, so the wheels keep their own springMaximumForce until springStrength changes after
 * Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using NWH.WheelController3D;

public class radiusChanger : MonoBehaviour {

	[Header("WheelController")]
	public List<WheelController> Wc;

	[Header("Wheel Radius")]
	[Range(0.0f, 1.0f)]
	public float wheelRadius;
	public float minRadius;
	public float maxRadius;

	[Header("Spring Length")]
	[Range(0.0f, 1.0f)]
	public float springLength;
	public float minSpringLength;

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
	float tempRadius;
	float tempSpringLength;
	float tempSpringStrength;
	float tempWheelOffse;

	public float CurrentRadius
	{
		get
		{
			float tr = wheelRadius * maxRadius;
			return tr + minRadius;
		}
	}

	void Awake()
	{
		tempRadius	= wheelRadius;
		tempSpringLength = springLength;
		tempSpringStrength = springStrength;
		tempWheelOffse = wheelOfset;

		for(int i =0;i!=Wc.Count;i++)
		{
			Wc[i].wheel.tireRadius = CurrentRadius;
			Wc[i].radius = CurrentRadius;
			// Spring length is springLength plus minSpringLength with no scaling, so 0.4 and 0.3
			// give 0.7.
			Wc[i].springLength = springLength + minSpringLength;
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
				// settings are assigned directly.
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
				Wc[i].springLength = springLength + minSpringLength;

			}
		}

		if (tempSpringStrength != springStrength)
		{
			tempSpringStrength	= springStrength;

			// Across the slider, strength runs from 1.25 to 2.25 times minSpringStrength, so
			// minSpringStrength 10000 with springStrength 0.5 gives 17500.
			float Ss = minSpringStrength * (1.25f + springStrength);
			for(int i =0;i!=Wc.Count;i++)
			{
				Wc[i].springMaximumForce = Ss;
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
}
