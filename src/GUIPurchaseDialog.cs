/*
 * Holds one dialog instance, set in Awake, that shows a price and reports Confirm or Cancel
 * through a static event before hiding itself.
 */
using UnityEngine;

public class GUIPurchaseDialog : MonoBehaviour {

	public static GUIPurchaseDialog instance;

	[Header("Parent")]
	public GameObject dialogWindow;
	public UILabel priceLB;

	public delegate void OnReturnDialog(DialogReturn returned);
	public static event OnReturnDialog _OnReturnDialog;

	void Awake () {

		instance = this;
	}
	
	public void ClickConfirm()
	{
		if(_OnReturnDialog!=null)
		{
			_OnReturnDialog(DialogReturn.Confirm);
		}

		dialogWindow.SetActive(false);
	}

	public void ClickCancel()
	{
		if(_OnReturnDialog!=null)
		{
			_OnReturnDialog(DialogReturn.Cancel);
		}

		dialogWindow.SetActive(false);
	}

	public void ShowWindow(int price)
	{
		dialogWindow.SetActive(true);

		// Thousands separator: 12500 shows as 12,500, while 0 prints as empty text.
		priceLB.text =price.ToString("##,#");

	}
}
