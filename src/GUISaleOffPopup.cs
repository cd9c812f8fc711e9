/*
 * Counts starts in the POP preference, beginning at 1, and shows the promo panel when the count is
 * 3, 7, 10, 20 or 40, unless the productCode preference is 1.
 */
using UnityEngine;

public class GUISaleOffPopup : MonoBehaviour {

	public string productCode;

	public UILabel priceLB;

	public GameObject promo_panel;

	string promoPlacementID = "defaultPlc";

	int[] showRate = new int[]{3,7,10,20,40};

	public void ClickClose()
	{
		promo_panel.SetActive(false);
	}

	public void ClickBuynow()
	{
		ClickClose();
	
	
	}

	// Use this for initialization
	void Start () {
		
		bool isAviable = false;
		
		if(PlayerPrefs.GetInt(productCode,0)==1)
		{
			return;
		}
		
		
		int rate = PlayerPrefs.GetInt ("POP",1);
		
		for(int i=0;i!=showRate.Length;i++)
		{
			
			if(rate==showRate[i])
			{
				isAviable = true;
				break;
			}
		}
		
		
		// Example: on the third counted start, rate 3 shows the panel and 4 is stored.
		PlayerPrefs.SetInt("POP",rate+1);
		
		if(isAviable)
		{
			promo_panel.SetActive(true);
			
		}
		
	}
}
