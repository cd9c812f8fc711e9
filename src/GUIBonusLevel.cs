/*
 * Shows the end panel of a bonus level when a success or error event arrives, and handles the
 * pause and exit buttons. The two private flags make the first outcome final: after success an
 * error is ignored, after an error a later success is ignored, and the coin reward is granted
 * once.
 */
using UnityEngine;



public class GUIBonusLevel : MonoBehaviour {


	public GameObject endPanel;
	public GameObject succecText;
	public GameObject errorText;
	public GameObject controlPanel;
	public GameObject pausePanel;
	public GameObject buttonsPanel;
	public int addCoin;
	private bool endBonus = false;
    private bool gameover = false;

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the static events from calling a
	/// disabled or destroyed object.
	/// </summary>
	void OnEnable ()
	{
		BonusLoad._OnErrorBonus+= BonusLoad__OnErrorBonus;
		Dorse._OnSuccesBonus += Dorse__OnSuccesBonus;

		 
	}

    void OnDisable()
    {
        BonusLoad._OnErrorBonus -= BonusLoad__OnErrorBonus;
        Dorse._OnSuccesBonus -= Dorse__OnSuccesBonus;


    }

	void Dorse__OnSuccesBonus ()
	{
        controlPanel.SetActive(false);
        // controlPanel is hidden even when the outcome is ignored.
        if (gameover) return;
		if(! endBonus)
		{
			endBonus = true;
			endPanel.SetActive(true);
			errorText.SetActive(false);
			succecText.SetActive(true);
			GameDB.instance._AddCoin(addCoin);
		}

	}
	void BonusLoad__OnErrorBonus ()
	{
        controlPanel.SetActive(false);
        if(endBonus) return;
        gameover = true;

		endPanel.SetActive(true);
		errorText.SetActive(true);
		succecText.SetActive(false);

	}

	public void ClickGoMain()
	{
		SceneLoader.GoMain();
	}


	public void ClickPause()
	{
		buttonsPanel.SetActive(false);
		controlPanel.SetActive(false);
		pausePanel.SetActive(true);
	}

	public void ClickContunie()
	{
		buttonsPanel.SetActive(true);
		controlPanel.SetActive(true);
		pausePanel.SetActive(false);
		
	}

	public void GoExit()
	{
		SceneLoader.GoMain();
	}


}
