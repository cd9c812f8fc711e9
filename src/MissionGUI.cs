/*
 * Keeps a level's mission tallies and panels, reached through the static instance set in Awake.
 * Dorse reports each success through On_MissionEndPanel and each failure through On_MissionError,
 * then calls CheckMissions. CheckMissions counts missionCount down. On the first call that leaves
 * it at zero or below, it raises _OnEndMissions, hides the controls and fills the result panel.
 */
using UnityEngine;

public class MissionGUI : MonoBehaviour {

	public delegate void OnEndMissions();
	public static event OnEndMissions _OnEndMissions;

	public GUIPanel_MissionSuccess missionEndPanel;
	public GUIPanel_MissionError missionErrorPanel;
	public GameObject controlPanel;
	public GameObject pausePanel;
	public GameObject buttonsPanel;
	public UILabel missionLB;
	public static MissionGUI instance;
	/// <summary>
	/// Set in the Inspector to the level's mission count. Start copies it to total before it counts
	/// down, so 3 missions show "MISSIONS : 3".
	/// </summary>
	public int missionCount;

	public GUIPanel_MissionResult _GUIPanel_MissionResult;

	private int total;
	private int successCount;
	private int errorCount;

	private bool endgame;

	private int totalbonus;

	void Awake(){
		instance = this;
	}

	void Start(){
		total = missionCount;
		missionLB.text = "MISSIONS : " + missionCount.ToString ();
	}

	public void CheckMissions(){
		missionCount--;
		missionLB.text = "MISSIONS : " + missionCount.ToString ();

		// endgame stops a later report from filling the result panel twice.
		if (missionCount <=0 && endgame==false) {
			if (_OnEndMissions!=null) {
				_OnEndMissions();
			}
			controlPanel.SetActive(false);
			buttonsPanel.SetActive(false);

			_GUIPanel_MissionResult.gameObject.SetActive(true);
			_GUIPanel_MissionResult.EndMission(total,successCount,errorCount,totalbonus);
			endgame = true;
		}
	}

	public void On_MissionError(){
		errorCount++;
		missionErrorPanel.OpenPanel ();
	}

	public void On_MissionEndPanel(MissionKit missionKit){
		successCount++;
		missionEndPanel.OpenPanel (missionKit);
		GameDB.instance._AddCoin (missionKit.successCoin);

		totalbonus += missionKit.successCoin;
	}

	public void ClickPause(){
		pausePanel.SetActive (true);
		controlPanel.SetActive (false);
		buttonsPanel.SetActive (false);
	}

	public void ClickContunie(){
		pausePanel.SetActive (false);
		controlPanel.SetActive (true);
		buttonsPanel.SetActive (true);
	}

	public void ClickRestart(){
		Debug.Log ("Yes");
		SceneLoader.RestartLevel ();
	}

	public void ClickMain(){
		AdmobManager.forceShowAdmob ();
		SceneLoader.GoMain ();
	}
}
