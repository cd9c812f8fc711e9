/*
 * Shows the error panel and replays its alpha tween from the start; finishTweenAlpha then hides
 * it.
 */
using UnityEngine;

public class GUIPanel_MissionError : MonoBehaviour {

	public GameObject panel;
	public void OpenPanel(){
		panel.SetActive(true);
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
