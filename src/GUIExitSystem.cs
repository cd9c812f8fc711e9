/*
 * Offers an exit popup, opened by the Escape key on Android or by OpenPopup; ClickYes quits and
 * ClickNo hides it. On other platforms the exit button is hidden and Escape is ignored.
 */
using UnityEngine;

public class GUIExitSystem : MonoBehaviour {

	public UIPanel mainPanel;
	public GameObject popupPanel;
	public GameObject exitButtonObj;

	bool en;

	void Awake()
	{
		if(Application.platform!=RuntimePlatform.Android)
		{
			exitButtonObj.SetActive(false);
			en = false;
		}else
		{
			en = true;
		}
	}

	void Update () {

		if(!en)
		{
			return;
		}

		// Only while the main panel is fully opaque, so Escape does nothing during fades or while
		// the panel is hidden.
		if(Input.GetKeyDown(KeyCode.Escape) && mainPanel.alpha==1)
		{
			popupPanel.SetActive(true);
		}

	}

	public void ClickYes()
	{
		Application.Quit();
	}

	public void ClickNo()
	{
		popupPanel.SetActive(false);
	}

	public void OpenPopup()
	{
		popupPanel.SetActive(true);
	}

}
