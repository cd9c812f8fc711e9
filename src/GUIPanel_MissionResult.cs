/*
 * Shows the final counts that MissionGUI passes to EndMission, and offers home or restart. Each of
 * these hides the panel before the scene call.
 */
using UnityEngine;

public class GUIPanel_MissionResult : MonoBehaviour {

	public UILabel lbTotal;
	public UILabel lbError;
	public UILabel lbSuccess;
	public UILabel lbBonus;
	public void ClickHome()
	{
		gameObject.SetActive(false);
		SceneLoader.GoMain ();
	}

	public void ClickRestart()
	{
		gameObject.SetActive(false);
		SceneLoader.RestartLevel();
	}

	public void EndMission(int total,int success,int error,int bonus){
		lbTotal.text = total.ToString ();
		lbError.text = error.ToString ();
		lbSuccess.text = success.ToString ();
		lbBonus.text = bonus.ToString ();
	}

}
