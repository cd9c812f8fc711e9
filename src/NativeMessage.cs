/*
 * Shows a text message through the static instance and fades it in with TweenAlpha. OnEndTween
 * clears the text and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class NativeMessage : MonoBehaviour {
  
	public GameObject messagePanel;

	public UILabel msgLB;

	public static NativeMessage instance; 

	void Awake(){
		instance = this;
	}

	public void ShowMessage(string msj){
		msgLB.text = msj;
		messagePanel.SetActive (true);
		messagePanel.GetComponent<TweenAlpha>().ResetToBeginning ();
		messagePanel.GetComponent<TweenAlpha>().Play (true);
	}

	public void OnEndTween(){
		msgLB.text = string.Empty;
		messagePanel.SetActive (false);
	}
}
