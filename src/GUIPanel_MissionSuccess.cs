/*
 * Shows the success panel with the mission's reward, so successCoin 50 reads "+50", and replays
 * its alpha tween; finishTweenAlpha hides it.
 */
using UnityEngine;

public class GUIPanel_MissionSuccess : MonoBehaviour {

	public UILabel addCoinLabel;
	public GameObject panel;
	public void OpenPanel(MissionKit mKit){
		panel.SetActive (true);

		addCoinLabel.text = "+" + mKit.successCoin.ToString();
		TweenAlpha t = panel.GetComponent<TweenAlpha> ();
		t.ResetToBeginning ();
		t.Play (true);
	}

	public void finishTweenAlpha(){
		Close ();
	}

	public void Close(){
		panel.SetActive (false);
	}
}
