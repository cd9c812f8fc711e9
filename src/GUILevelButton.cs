/*
 * Shows a two-digit level number and unlocks the button when the level is 1 or at most GameDB's
 * CurrentMaxLevel. A click on an unlocked button loads that level through SceneLoader.
 */
using UnityEngine;

public class GUILevelButton : MonoBehaviour {
	
	public int levelNo;
	public UILabel lvNumber;
	public GameObject lockObj;
	public GameObject playObj;

	bool clickEn = false;
	
	void Awake () {
		
		// Two digits: level 7 shows as 07.
		lvNumber.text = levelNo.ToString("00");
		
	}

	// Use this for initialization
	void Start () {
		
		if(levelNo==1)
		{
			lockObj.SetActive(false);
			playObj.SetActive(true);
			clickEn = true;
	
			
			
		}else
		if(levelNo<=GameDB.instance.CurrentMaxLevel)
		{
			lockObj.SetActive(false);
			playObj.SetActive(true);
			clickEn = true;
			
			
		}else
		{
			lockObj.SetActive(true);
			playObj.SetActive(false);
			clickEn = false;
		}
	
	}
	
	void OnClick () {
		
		
		if(clickEn)
		{	
			
			SceneLoader.OpenLavel(levelNo);
			
		}
		
	}
}
