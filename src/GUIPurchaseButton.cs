/*
 * Sells the car set by SetActiveCar. With enough coins it opens the shared purchase dialog and
 * waits for its result; otherwise it blinks the shop button for two seconds.
 */
using UnityEngine;

public class GUIPurchaseButton : MonoBehaviour {


	public UILabel priceLB;

	[Header("Garage")]
	public Garage garage;
	[Header("Shop Button Tween")]
	public UISprite shopButton;
	public TweenAlpha shopBlink;


	int price;
	string carName;

	// Use this for initialization
	void Start () {
	
	}


	void GUIPurchaseDialog__OnReturnDialog (DialogReturn returned)
	{
		// Unsubscribes first, so each dialog answer, Confirm or Cancel, is handled once.
		GUIPurchaseDialog._OnReturnDialog -=GUIPurchaseDialog__OnReturnDialog;
		
		if(returned == DialogReturn.Confirm)
		{
			GameDB.instance._PurchaseCar(carName);
			// Coins are checked at click time but deducted only here, on Confirm.
			GameDB.instance._PurchaseCoin(price);

			garage.OnNewCarPurchase();

		
		
		}
	}


	public void OnClick()
	{

		int myCoin = GameDB.instance._GetCoin();

		
		if(myCoin>=price)
		{

			GUIPurchaseDialog._OnReturnDialog +=GUIPurchaseDialog__OnReturnDialog;

			GUIPurchaseDialog.instance.ShowWindow(price);
		}else
		{

			shopBlink.ResetToBeginning();
			shopBlink.enabled = true;
			shopBlink.PlayForward();

			// ShopBlinkClose stops the tween and restores full alpha.
			Invoke("ShopBlinkClose",2f);
		}
	}


	void ShopBlinkClose()
	{
		shopBlink.ResetToBeginning();
		shopBlink.enabled = false;
		shopButton.alpha = 1;
	}
	
	public void SetActiveCar(string _carName,int _price)
	{
		carName = _carName;
		price = _price;
	
		priceLB.text =_price.ToString("##,#");

	}




}
