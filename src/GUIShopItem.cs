/*
 * Holds two labels and an ID string set in the Inspector.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class GUIShopItem : MonoBehaviour {

	
	public UILabel addcoin;
	public UILabel storePrice;
	public string ID ;

}
