/*
 * Locks or unlocks a paid tuning button for the car shown in the garage, and checks again whenever
 * the garage changes car or cloud data refreshes. When the car is owned and the player has enough
 * coins, a click shows a confirmation dialog to buy the tuning for price coins. Otherwise the
 * click blinks the shop button or the car-purchase button for two seconds to point the player
 * there.
 */
using UnityEngine;

public class TuningPaidControl : MonoBehaviour
{
	public GameObject lockGroup;
	public UISprite mainSprite;
	public BoxCollider mainCollider;

	[Header("Shop Button Tween")]
	public TweenAlpha shopBlink;
	public UISprite shopButton;

	[Header("Purchase Car Button Tween")]
	public TweenAlpha carPurchaseBlink;
	public UISprite carPurchase;

	string carname;
	int price = 25000;

	void OnEnable()
	{
		Garage._OnChangeCurrentCar += Garage__OnChangeCurrentCar;
		CloudAPI._OnRefreshCloud += CloudAPI__OnRefreshCloud;
	}

	void OnDisable()
	{
		Garage._OnChangeCurrentCar -= Garage__OnChangeCurrentCar;
		CloudAPI._OnRefreshCloud -= CloudAPI__OnRefreshCloud;
	}

	void CloudAPI__OnRefreshCloud()
	{
		// Runs the check again with the last car name received, since the purchase record may have
		// changed.
		Garage__OnChangeCurrentCar(carname);
	}

	void Garage__OnChangeCurrentCar(string car_name)
	{
		carname = car_name;
		if (GameDB.instance._isPurchaseScene(car_name))
		{
			UnLock();
		}
		else
		{
			Lock();
		}
	}

	void CarPurchaseBlinkClose()
	{
		carPurchaseBlink.ResetToBeginning();
		carPurchaseBlink.enabled = false;
		carPurchase.alpha = 1;
	}

	void ShopBlinkClose()
	{
		shopBlink.ResetToBeginning();
		shopBlink.enabled = false;
		shopButton.alpha = 1;
	}

	void GUIPurchaseDialog__OnReturnDialog(DialogReturn returned)
	{
		// The handler unsubscribes itself first, so each click handles at most one dialog answer,
		// whether the player confirms or not.
		GUIPurchaseDialog._OnReturnDialog -= GUIPurchaseDialog__OnReturnDialog;
		if (returned == DialogReturn.Confirm)
		{
			GameDB.instance._PurchaseCoin (price);
			GameDB.instance._PurchaseScene(carname);
			UnLock();
		}

	}

	public void ClickBuyTuning()
	{
		if (GameDB.instance._isPurchaseCar(carname))
		{
			if (GameDB.instance._GetCoin() >= price)
			{
				GUIPurchaseDialog._OnReturnDialog += GUIPurchaseDialog__OnReturnDialog;
				GUIPurchaseDialog.instance.ShowWindow(price);
			}
			else
			{
				shopBlink.ResetToBeginning();
				shopBlink.enabled = true;
				shopBlink.PlayForward();
				// Invoke finds ShopBlinkClose by name, so renaming that method stops the tween and
				// alpha reset.
				Invoke("ShopBlinkClose",2.0f);
			}
		}
		else
		{
			//car not yet purchase
			carPurchaseBlink.ResetToBeginning();
			carPurchaseBlink.enabled = true;
			carPurchaseBlink.PlayForward();
			Invoke("CarPurchaseBlinkClose",2.0f);
		}
	}

	void UnLock()
	{
		mainCollider.enabled 	= true;
		lockGroup.SetActive(false);
		mainSprite.color 		= Color.white;
	}

	void Lock()
	{
		mainCollider.enabled 	= false;
		lockGroup.SetActive(true);
		// Dims the sprite to a quarter-brightness grey at full alpha, while the disabled collider
		// blocks clicks.
		mainSprite.color 		= new Color(0.25f, 0.25f, 0.25f, 1.00f);
	}
}
