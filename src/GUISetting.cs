/*
 * Runs the settings window for control style, sound, music and render quality. Start keeps the
 * screen awake, takes GameDB from the DATABASE object and draws the saved choices. Each button
 * then updates its border and stores the choice in GameDB or PlayerPrefs; a quality choice is also
 * applied at once.
 */
using UnityEngine;

public class GUISetting : MonoBehaviour {

	[Header("SettingDB")]
	public GameDB  DB;

	[Header("Window")]
	public GameObject SettingWindow;


	[Header("Controls")]
	public GameObject border_style01;
	public GameObject border_style02;
	public GameObject border_style03;

	

	[Header("Sound/Music")]
	public GameObject sfx_border;
	public GameObject music_border;

	[Header("Quality")]
	public GameObject highBorder;
	public GameObject lowBorder;


	bool music = false;
	bool sfx =false;

	
	#region BUTTONS

	public void  ClickStyle_01()
	{
	
		border_style01.SetActive(true);
		border_style02.SetActive(false);
		border_style03.SetActive(false);

		DB._SetControlType(0);

		// The CONTROL preference gets a different number from the GameDB type: type 0 stores 2,
		// type 1 stores 0 and type 2 stores 1.
		PlayerPrefs.SetInt("CONTROL",2);

		Debug.Log ("Control Buttons");
	}
	
	public void  ClickStyle_02()
	{
		
		border_style01.SetActive(false);
		border_style02.SetActive(true);
		border_style03.SetActive(false);

		DB._SetControlType(1);

		PlayerPrefs.SetInt("CONTROL",0);
		
		Debug.Log ("Control Direksiyon");
	}

	public void  ClickStyle_03()
	{
		
		border_style01.SetActive(false);
		border_style02.SetActive(false);
		border_style03.SetActive(true);
		
		DB._SetControlType(2);

		PlayerPrefs.SetInt("CONTROL",1);
		Debug.Log ("Control Gyro");
	}



	
	public void ClickSFX()
	{
		// Flips the value LoadSoundData read in Start, so Start must run before the first click.
		sfx = !sfx;
		sfx_border.SetActive(sfx);

		DB._SetSFX(sfx);
	}
	
	public void ClickMusic()
	{
		music = !music;
		music_border.SetActive(music);

		DB._SetMusic(music);
		
	}
	
	public void ClickHigh()
	{
		
		PlayerPrefs.SetInt("QUALITY",0);
		
		RefreshQuality();
	}
	
	public void ClickLow()
	{
		
		PlayerPrefs.SetInt("QUALITY",1);
		RefreshQuality();
		
	}

	#endregion

	#region PUBLIC METHODS

	public void OpenSetting()
	{
		SettingWindow.SetActive(true);

	}

	public void CloseSetting()
	{
		SettingWindow.SetActive(false);
	}

		
	
	#endregion


	#region INIT

	void RefreshQuality()
	{
		// A missing key reads as 0, which means high quality; any nonzero value selects low.
		int qualityVal = PlayerPrefs.GetInt("QUALITY",0);
		
		if(qualityVal==0)
		{
			highBorder.SetActive(true);
			lowBorder.SetActive(false);
			// The true flag also applies the costly quality changes right away.
			QualitySettings.SetQualityLevel(0,true);
		}else
		{
			highBorder.SetActive(false);
			lowBorder.SetActive(true);
			QualitySettings.SetQualityLevel(1,true);
		}
	}

	void Start () {
	
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Replaces whatever GameDB was assigned in the Inspector.
		DB = GameObject.Find("DATABASE").GetComponent <GameDB>();
	
		LoadSettingData();
		LoadSoundData();

			RefreshQuality();
	
	
	}

	
	
	void LoadSettingData()
	{
		// A control type outside 0 to 2 leaves the borders as they are.
		switch(DB._GetControlType())
		{
		case 0:
			
			border_style01.SetActive(true);
			border_style02.SetActive(false);
			border_style03.SetActive(false);
			
			break;
			
			
		case 1:
			
			border_style01.SetActive(false);
			border_style02.SetActive(true);
			border_style03.SetActive(false);
			
			break;
			
		case 2:
			
			border_style01.SetActive(false);
			border_style02.SetActive(false);
			border_style03.SetActive(true);
			
			
			break;
		}
	}

	void LoadSoundData()
	{
		music = DB._GetMusic();
		sfx = DB._GetSFX();
		
		sfx_border.SetActive(sfx);
		music_border.SetActive(music);

	}

	#endregion
	
}
