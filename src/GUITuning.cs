/*
 * Slider panel for a MechanicTuning object. Setting MTuning fills the four sliders from it and
 * turns tuning on; until then the change handlers, Save and SetDefaults return without effect.
 * Each slider writes straight into the object, and Save persists it. The static instance is set in
 * Awake and cleared on disable.
 */
using UnityEngine;

public class GUITuning : MonoBehaviour {

	public static GUITuning instance;

	MechanicTuning mTuning;

	[Header("Sliders")]
	public UISlider SLD_WheelRadius;
	public UISlider SLD_SpringLength;
	public UISlider SLD_SpringStrength;
	public UISlider SLD_WheelOffset;


	bool enableTuning;

	public MechanicTuning MTuning
	{
		set
		{

			mTuning = value;

			SLD_WheelRadius.value=mTuning.wheelRadius;
			SLD_SpringLength.value=mTuning.springLength;
			SLD_SpringStrength.value=mTuning.springStrength;

			SLD_WheelOffset.value=mTuning.wheelOfset;

			enableTuning  =true;

		}get
		{
			return mTuning;
		}
	}

	void Awake()
	{
		
		instance = this;
		
	}

	void OnDisable()
	{
		instance= null;
	}

	public void OnChange_WheelRadius(float val)
	{
		if(!enableTuning)
		{
			return;
		}

		mTuning.wheelRadius=val;
	}

	public void OnChange_SpringLength(float val)
	{

		if(!enableTuning)
		{
			return;
		}
		
		mTuning.springLength=val;
	}

	public void OnChange_SpringStrength(float val)
	{
		if(!enableTuning)
		{
			return;
		}
		
		mTuning.springStrength=val;
	}

	public void OnChange_WheelOffset(float val)
	{
		if(!enableTuning)
		{
			return;
		}
		
		mTuning.wheelOfset=val;
	}

	public void Exit()
	{
		SceneLoader.GoMain();
	}

	public void Save()
	{
		if(!enableTuning)
		{
			return;
		}

		MTuning.SaveSetting();
		// Confirms the save with a localized message.
		NativeMessage.instance.ShowMessage(Localization.Get("SETTING_SAVED"));
	}

	public void SetDefaults()
	{

		if(!enableTuning)
		{
			return;
		}


		// Restores the object's defaults, then copies them back into the sliders so the display
		// matches.
		MTuning.SetDefaults();
		
		SLD_WheelRadius.value=mTuning.wheelRadius;
		SLD_SpringLength.value=mTuning.springLength;
		SLD_SpringStrength.value=mTuning.springStrength;
		SLD_WheelOffset.value=mTuning.wheelOfset;
	}
}
