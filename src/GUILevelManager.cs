/*
 * Runs the in-level GUI. Start subscribes to start, finish and damage events, loads an
 * interstitial and may show a video-ad button, and damage adds up in level_damage. On finish,
 * coins equal to the car's level bonus minus ten times that damage are credited and the success
 * panel opens, except on level 100. Pause and continue raise static events and swap panels.
 */
using UnityEngine;

public class GUILevelManager : MonoBehaviour {

	[Header("GUI")]
	public GameObject panelSuccess;
	public GameObject panelPause;
	public GameObject panelControls;
	public GameObject panelButtons;
	
	public GameObject FullyCompleted;
	[Header("Success Views")]
	public UILabel damageLB;
	public UILabel totalPoint;
	
	GameDB DB;
	
	public delegate void GamePlayEvent();
	public static event GamePlayEvent _OnPause;
	public static event GamePlayEvent _OnContunie;

	public GameObject videoAd;

	bool sAdmob = true;
	/// <summary>
	/// Level numbers on which the video-ad button may appear.
	/// </summary>
	int[] viad = new int[]{1,3,5,10,13,16,19,23,27,31,35,37,39,41,45,47,51,53,61,63,65,67,71,75,79,83,85,87,91,93,97};

	// Use this for initialization
	void Start () {

		level_damage = 0;
		DB =  GameObject.Find("DATABASE").GetComponent <GameDB>();
		
		StartDedect._OnStartLine +=StartDedect__OnStartLine;
		FinishDedect._OnFinishLine +=FinishDedect__OnFinishLine;
		CarDamage._OnDamage +=CarDamage__OnDamage;
		AdmobManager.loadAdmob();


		// Stops at the first match; the button shows only if Unity Ads reports an ad ready at this
		// moment.
		for(int i=0;i!=viad.Length;i++)
		{
			if(SceneLoader._levelNo==viad[i])
			{
				if(UnityEngine.Advertisements.Advertisement.IsReady ())
				{
					videoAd.SetActive(true);
				}    

				break;
			}
		}


	}

	int endCoin = 0;
	public void videoAdClick()
	{
		// Clearing this makes OnShowAdd skip the interstitial when Next is clicked.
		sAdmob = false;
		videoAd.SetActive(false);
		// endCoin was already credited on finish, so this doubles it: 380 earned shows as 760.
		DB._AddCoin(endCoin);
		totalPoint.text = (endCoin*2).ToString();

		IAPPromo.Instance.OpenVideoPromo();
	}

	
	void OnDisable()
	{
		StartDedect._OnStartLine -=StartDedect__OnStartLine;
		FinishDedect._OnFinishLine -=FinishDedect__OnFinishLine;
		CarDamage._OnDamage -=CarDamage__OnDamage;
	}
	
	public int level_damage;

	void CarDamage__OnDamage (float damage)
	{
		level_damage+= Mathf.RoundToInt(damage);
	}


	void StartDedect__OnStartLine ()
	{

	}
	

	void FinishDedect__OnFinishLine ()
	{
		int point = GetComponent <LevelCarLoader>().currentCarLevelBonus;
		
		// Level 100 records the challenge but grants no coins and does not advance the saved
		// level.
		if(SceneLoader._levelNo!=100)
		{
			
			ArchievementManager.Challenge_Set (SceneLoader._levelNo);
			DB._SetLevel(SceneLoader._levelNo+1);
			

			
			panelControls.SetActive(false);
			panelSuccess.SetActive(true);
			
	
			damageLB.text = (level_damage*10).ToString();
			// Example: bonus 500 and 12 damage show 120 and credit 380; heavy damage can make
			// total negative, and it is passed to _AddCoin unchanged.
			int total = point- (level_damage*10);
			endCoin = total;
			totalPoint.text = total.ToString();

			DB._AddCoin(total);
			
			GameObject.Find("succesPoint").GetComponent <UILabel>().text ="+"+point.ToString();
			
		}else
		{

			ArchievementManager.Challenge_Set (SceneLoader._levelNo);
		
			
			panelControls.SetActive(false);
			panelSuccess.SetActive(false);
			

			FullyCompleted.SetActive(true);

		}
		
	}
	
	public void  Click_Next()
	{
		panelSuccess.SetActive(false);
		panelSuccess.SetActive(false);
		OnShowAdd();
		SceneLoader.NextLevel();
		

		
	}
	
	public void Click_Main()
	{
		panelSuccess.SetActive(false);
		panelSuccess.SetActive(false);
		SceneLoader.GoMain();
		
	}
	
	public void Click_Restart()
	{
		panelSuccess.SetActive(false);
		panelSuccess.SetActive(false);
		
		SceneLoader.RestartLevel();
			
	}
	
	public void Click_Pause()
	{
		if(_OnPause!=null)
		{
			_OnPause();
		}
		
		panelControls.SetActive(false);
		panelButtons.SetActive(false);
		panelPause.SetActive(true);
	}
	
	public void Click_Contunie()
	{

		if(_OnContunie!=null)
		{
			_OnContunie();
		}

		panelControls.SetActive(true);
		panelButtons.SetActive(true);
		panelPause.SetActive(false);

	}

	void OnShowAdd()
	{

		if(!sAdmob)
		{
			return;
		}

		AdmobManager.showAdmob();
	}
}
