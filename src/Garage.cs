/*
 * Drives the garage screen, showing one car from carList at a time and keeping the chosen index in
 * PlayerPrefs under DEFCAR. It switches between the purchase and start buttons according to GameDB
 * ownership. Start finds or creates the database object and shows a fake loading panel; after
 * loadingDelay seconds, InvokeStart displays the saved car, and the arrow buttons then step
 * through the list through DrawScane. Each car change writes SceneLoader.active_car and raises
 * _OnChangeCurrentCar. The remaining handlers switch menu pages, set GameDB.MissionMode and load
 * scenes, reporting achievements for mission and forest maps.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Garage : MonoBehaviour {

	[Header ("Car List")]
	public List<carObjGroup> carList;

	[Header ("Default Car")]
	public int defaultCarIndex;

	[Header ("Fake Loading")]
	public GameObject fakeLoading;
	public float loadingDelay;



	[Header ("GUI")]
	public GameObject GameGuiParent;
    public GameObject Page_01;
    public GameObject Page_02;
    public GameObject Page_03;
    public GameObject Page_04;
    public GameObject Page_05;
    public GameObject ShopPage;
    public UILabel levelBonusLB;

	[Header("Buttons")]
	public GameObject rightButton;
	public GameObject leftButton;
	public GameObject purchaseButton;
	public GameObject startButton;
    public GameObject videoAdBanner;


	[Header("DataBase")]
	public GameObject DATABASE_PREF;

	public GameDB cDB;

    /// <summary>
    /// Raised with the selected car's GameObject name after the first display and after each arrow
    /// click. It is null-checked because nothing may be subscribed.
    /// </summary>
    public delegate void OnChangeCurrentCar(string car_name);
    public static event OnChangeCurrentCar _OnChangeCurrentCar;


	/// <summary>
	/// Index into carList of the car currently shown. It stays between 0 and carList.Count - 1
	/// because the arrow handlers only step inside that range.
	/// </summary>
	private int carIndex;
    private string unityAdID = string.Empty; 


	/// <summary>
	/// One selectable car: the car and its shadow are toggled together, and price is passed to the
	/// purchase button. startY is the height the car is reset to each time it is switched on or
	/// off.
	/// </summary>
	[Serializable]
	public struct carObjGroup
	{
		public GameObject car;
		public GameObject shadow;

		public int price;

		public float startY;

		public void OnOff(bool status)
		{
			car.SetActive(status);
			shadow.SetActive(status);
			SetStartPos();
		}

		public void SetStartPos()
		{
			car.transform.position = new Vector3(car.transform.position.x, startY, car.transform.position.z);
		}
	}


	void OnDisable()
	{
		CloudAPI._OnRefreshCloud-= CloudAPI__OnRefreshCloud;
	}

	void OnEnable()
	{
		CloudAPI._OnRefreshCloud += CloudAPI__OnRefreshCloud;
	}

	/// <summary>
	/// A cloud refresh can change which cars are owned, so the buttons for the shown car are
	/// rebuilt.
	/// </summary>
	void CloudAPI__OnRefreshCloud ()
	{
		InitPriceButtons(carIndex);
	}


	void Awake()
	{
        // Page_01 is hidden with alpha instead of SetActive, so it stays active while the loading
        // delay runs; InvokeStart sets alpha back to 1.
        Page_01.GetComponent<UIPanel>().alpha = 0;

		for(int i = 0; i != carList.Count;i++)
		{
			// Every car gets garageMode set before any is shown, so each car needs a CarController
			// component.
			carList[i].car.GetComponent<NWH.WheelController3D.CarController>().garageMode = true;
		}
	}

	void Start () 
	{
		// The saved index must be a valid position in carList; a value left over from a longer
		// list makes InvokeStart throw.
		defaultCarIndex = PlayerPrefs.GetInt("DEFCAR", defaultCarIndex);

        if (PlayerPrefs.GetInt("CHX89-69", 0) == 1)
        {
            videoAdBanner.SetActive(false);
        }
	
		// An object named DATABASE is reused when present. Otherwise the prefab is instantiated
		// and its GameDB is used.
		if(GameObject.Find("DATABASE") == null)
		{
			GameObject DAT = Instantiate(DATABASE_PREF) as GameObject;

			cDB = DAT.GetComponent<GameDB>();
		}
		else
		{
			cDB = GameObject.Find("DATABASE").GetComponent<GameDB>();
		}


		carIndex = defaultCarIndex;


		fakeLoading.SetActive(true);
		// InvokeStart is called by name after loadingDelay seconds, so renaming that method breaks
		// the delayed start without a compile error.
		Invoke("InvokeStart", loadingDelay);

		GameGuiParent.SetActive(true);

        // FIN reads 0 until it is set here, so the FIRST_OPEN analytics event is sent once per
        // stored preferences.
        if (PlayerPrefs.GetInt("FIN", 0) == 0)
        {
            PlayerPrefs.SetInt("FIN", 1);

            SA.Analytics.Google.GA_Manager.Client.SendEventHit("INSTALL", "FIRST_OPEN");
        }

        unityAdID = "UNITY_ADS_GAME_ID";
        UnityEngine.Advertisements.Advertisement.Initialize(unityAdID);
      
        // Returning to the garage resets MissionMode to false; the mission and bonus handlers set
        // it to true just before loading their scene.
        GameDB.MissionMode = false;
        //Facebook
        Facebook.Unity.FB.Init(this.OnInitComplete, this.OnHideUnity);
    }

    //Facebook
    private void OnInitComplete()
    {
        string logMessage = string.Format("OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'",Facebook.Unity.FB.IsLoggedIn,Facebook.Unity.FB.IsInitialized);
        Debug.Log("FB : "+logMessage);
        if (Facebook.Unity.AccessToken.CurrentAccessToken != null)
        {
            Debug.Log("Access Toket NUll");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
    }

	void InvokeStart()
	{
		fakeLoading.SetActive(false);

		// Only the default car is switched on here; DrawScane turns the others off once the arrows
		// are used.
		carList[defaultCarIndex].OnOff(true);
		InitPriceButtons(defaultCarIndex);
        SceneLoader.active_car = carList[defaultCarIndex].car.name;

        levelBonusLB.text = "+" + carList[defaultCarIndex].car.GetComponent<CarDamage>().LevelBonus.ToString();
		carIndex = defaultCarIndex;

		// An arrow is hidden when the car at that end of the list is the one showing. With three
		// cars and index 0, left is hidden and right is shown.
		leftButton.SetActive(!carList[0].car.activeSelf);
		rightButton.SetActive(! carList[carList.Count-1].car.activeSelf);

        Page_01.GetComponent<UIPanel>().alpha = 1;

        if (_OnChangeCurrentCar != null)
        {
            _OnChangeCurrentCar(SceneLoader.active_car);
        } 
	}


	// Click next btn
	public void clickNext()
	{
		// carIndex stops at the last car, as clickBack stops at the first.
		if(carIndex < carList.Count - 1)
		{
			carIndex++;
			DrawScane();
		}

		rightButton.SetActive(! carList[carList.Count-1].car.activeSelf);
		leftButton.SetActive(!carList[0].car.activeSelf);

		// The index is saved even when it did not change, so the next Start opens on this car.
		PlayerPrefs.SetInt("DEFCAR",carIndex);

        if (_OnChangeCurrentCar != null)
        {
            _OnChangeCurrentCar(SceneLoader.active_car);
        } 
	}


	// Click back btn
	public void clickBack()
	{
		if(carIndex > 0)
		{
			carIndex--;
			DrawScane();
		}

		leftButton.SetActive(!carList[0].car.activeSelf);
		rightButton.SetActive(! carList[carList.Count-1].car.activeSelf);

		PlayerPrefs.SetInt("DEFCAR",carIndex);

        if (_OnChangeCurrentCar != null)
        {
            _OnChangeCurrentCar(SceneLoader.active_car);
        } 
	}

	// open current car
	void DrawScane()
	{
		// Only the car at carIndex is switched on, and only that car updates the buttons,
		// active_car and the bonus label.
		for(int i = 0; i != carList.Count;i++)
		{
			if(carIndex == i) {
				carList[i].OnOff(true);
				InitPriceButtons(i);
                SceneLoader.active_car = carList[i].car.name;
                levelBonusLB.text = "+" + carList[i].car.GetComponent<CarDamage>().LevelBonus.ToString();
			}
			else 				
				carList[i].OnOff(false);
		}
	}

	// draw buttons
	void InitPriceButtons(int car_index)
	{
		// Ownership is looked up by the car's GameObject name. An unowned car shows the purchase
		// button, primed with that name and price, instead of the start button.
		if(cDB._isPurchaseCar(carList[car_index].car.name))
		{
			purchaseButton.SetActive(false);
			startButton.SetActive(true);
		}
		else
		{
			purchaseButton.SetActive(true);
			startButton.SetActive(false);
			purchaseButton.GetComponent<GUIPurchaseButton>().SetActiveCar(carList[car_index].car.name, carList[car_index].price);
		}
	}

	public void OnNewCarPurchase()
	{
		InitPriceButtons(carIndex);
	}
		

	// Click open level maps
	public void ClickPlayGame()
	{
		
        Page_01.GetComponent<UIPanel>().alpha = 0;
       
        Page_02.SetActive(true);
		
	}

	public void Back_Page_02()
	{
        Page_02.SetActive(false);
        Page_01.GetComponent<UIPanel>().alpha = 1;
	}

    public void Back_Page_03()
    {
        Page_01.GetComponent<UIPanel>().alpha = 0;
        
        Page_02.SetActive(true);
        Page_03.SetActive(false);
    }

    public void Back_Page_04()
    {
        Page_01.GetComponent<UIPanel>().alpha = 0;
        
        Page_02.SetActive(true);
        Page_04.SetActive(false);
        
    }

    public void Back_Page_05()
    {
        Page_01.GetComponent<UIPanel>().alpha = 0;
        
        Page_02.SetActive(true);
        Page_05.SetActive(false);
    }

	public void ClickMode_Challange()
	{
		Page_01.GetComponent<UIPanel>().alpha = 0;
		Page_02.SetActive(false);
        Page_03.SetActive(true);
    }

	public void ClickMode_FreeDrive()
	{
        // When the CHX89-69 preference is 1, the ad is skipped, and Start has already hidden the
        // video banner. Both branches then hide Page_02 and load the same scene.
        if (PlayerPrefs.GetInt("CHX89-69", 0) == 0)
        {
            UnityEngine.Advertisements.Advertisement.Show();
                
            Page_02.SetActive(false);

            SceneLoader.OpenLevelName("FreeDrive_1");
        }
        else
        {
            Page_02.SetActive(false);

            SceneLoader.OpenLevelName("FreeDrive_1");
        }
	}

    public void ClickMode_FreeDrive_2()
    {
        if (PlayerPrefs.GetInt("CHX89-69", 0) == 0)
        {
            UnityEngine.Advertisements.Advertisement.Show();

            Page_02.SetActive(false);

            SceneLoader.OpenLevelName("FreeDrive_2");
        }
        else
        {
            Page_02.SetActive(false);

            SceneLoader.OpenLevelName("FreeDrive_2");
        }
    }

    public void ClickShop()
    {
        ShopPage.SetActive(true);
    }

    public void ClickShopClose()
    {
        ShopPage.SetActive(false);
    }

    public void ClickMissions()
    {
        Page_01.GetComponent<UIPanel>().alpha = 0;

        Page_02.SetActive(false);

        Page_04.SetActive(true);
    }

    public void ClickLandSpace_01()
    {
        // MissionMode is set before the scene loads, and the achievement for opening the map is
        // reported at the same time. That report is dropped off Android or when the user is signed
        // out.
        GameDB.MissionMode = true;
        ArchievementManager.OpenedMission_Map01();
        SceneLoader.OpenLevelName("LandSpace_01");
    }
    public void ClickLandSpace_02()
    {
        GameDB.MissionMode =true;
        ArchievementManager.OpenedMission_Map02();
        SceneLoader.OpenLevelName("LandSpace_02");
    }
    public void ClickLandSpace_03()
    {
        GameDB.MissionMode = true;
        ArchievementManager.OpenedMission_Map03();
        SceneLoader.OpenLevelName("LandSpace_03");
    }

    public void ClickBonus01()
    {
        GameDB.MissionMode = true;
        SceneLoader.OpenLevelName("BonusLevel_01");
    }

    public void ClickBonus02()
    {
        GameDB.MissionMode = true;
        SceneLoader.OpenLevelName("BonusLevel_02");
    }

    public void ClickBonus03()
    {
        GameDB.MissionMode = true;
        SceneLoader.OpenLevelName("BonusLevel_03");
    }

    public void ClickTuning()
    {
        SceneLoader.OpenLevelName("Tuning");
    }

    public void ClickRealMaps()
    {
        Page_01.GetComponent<UIPanel>().alpha = 0;
        Page_02.SetActive(false);

        Page_05.SetActive(true);
    }

    public void ClickRealMaps_01()
    {
        // Opening a forest map reports its achievement first; nothing here sets MissionMode, so it
        // keeps the false value from Start.
        ArchievementManager.OpenedForest_Map01();
        SceneLoader.OpenLevelName("Terrain_Real_Racecourse");
    }
    public void ClickRealMaps_02()
    {
        ArchievementManager.OpenedForest_Map02();
        SceneLoader.OpenLevelName("Terrain_Real_Racecourse_2");
    }
    public void ClickRealMaps_03()
    {
        ArchievementManager.OpenedForest_Map03();
        SceneLoader.OpenLevelName("Terrain_Real_Racecourse_3");
    }
    public void ClickRealMaps_04()
    {
        ArchievementManager.OpenedForest_Map04();
        SceneLoader.OpenLevelName("Terrain_Real_Racecourse_4");
    }

    public void ClickShowArchievement()
    {

        // Without a login, the achievements screen is not opened; CloudGUI's external login path
        // is taken instead.
        if (CloudGUI.instance.loginStatus)
        {
            ArchievementManager.ShowAchievementsUI();
        }
        else
        {
            CloudGUI.instance.ExternalLogin_Archievement();
        }
    }

    public void ClickShowLeaderboard()
    {
        if (CloudGUI.instance.loginStatus)
        {
            LeaderboardGUI.instance.OpenLeaderBoardGUI();
        }
        else
        {
            CloudGUI.instance.ExternalLogin_Leaderboard();
        }
    }
}
