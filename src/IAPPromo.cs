/*
 * Registers one consumable product with Unity IAP at start and checks each purchase receipt with
 * the cross-platform validator before granting anything. A validated purchase sets a stored flag
 * for the promo product and adds coins to the GameDB on the object named "DATABASE". The coin
 * amount comes from the digits in the product's localized title. It then sends a report with the
 * price and product id. ProcessPurchase returns Complete whether or not validation passed.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing.Security;

public class IAPPromo : MonoBehaviour, IStoreListener
{
	public static IAPPromo Instance;
	string placementID = "defaultPlc";

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		UnityPurchasing.Initialize(this, ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()).AddProduct("coin_promo_500", ProductType.Consumable));
	}
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("   IAP OnInitialized");
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
	}
	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
	{
	}
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		bool validPurchase = true;
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
		try
		{
			var result = validator.Validate(e.purchasedProduct.receipt);
		}
		catch (IAPSecurityException)
		{
			// A rejected receipt grants nothing, but the purchase is still completed below.
			validPurchase = false;
		}

		if (validPurchase)
		{
			if (e.purchasedProduct.definition.id == "coin_promo_500")
			{
				PlayerPrefs.SetInt("coin_promo_500", 1);
			}
			int coin = Title2Coin(e.purchasedProduct.metadata.localizedTitle);
			GameObject.Find("DATABASE").GetComponent<GameDB>()._AddCoin(coin);
			GetComponent<WbReport>().SendReport(e.purchasedProduct.metadata.localizedPrice.ToString(), e.purchasedProduct.definition.id);
		}
		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Joins every digit in order: "1,000 Coins" gives 1000, and "2 x 500" gives 2500. A title with
	/// no digits leaves an empty string, which Convert.ToInt32 rejects with an exception.
	/// </summary>
	int Title2Coin(string title)
	{
		string content = title;
		string number = string.Empty;
		foreach (char c in content)
		{
			if (char.IsDigit(c))
			{
				number += c;
			}
		}
		int temp = System.Convert.ToInt32(number);
		return temp;
	}

	public void OpenVideoPromo()
	{
		if (Advertisement.IsReady(placementID))
		{
			Advertisement.Show(placementID);
		}
	}
}
