/*
 * Locks or unlocks a scene button depending on whether GameDB has scene_name purchased.
 * ClickBuyNow opens the purchase dialog only when coins cover price; otherwise it shows a
 * localized message. On Confirm, the dialog handler records the purchase, spends price coins and
 * unlocks the button.
 */
using UnityEngine;
using VoxelBusters.NativePlugins.Demo;

public class PaidModeControl : MonoBehaviour {
	
	[Header("Box Collider")]
	public BoxCollider buttonCollider;

	[Header("Texture")]
	public UITexture texture;

	[Header("Objects")]
	public GameObject normGroup;
	public GameObject lockGroup;
	public GameObject storePanel;

	[Header("Scene Name")]
	public string scene_name;
	public int price;
	public UILabel priceLB;

	void Start(){
		// The "##,#" format groups thousands, so 12500 reads "12,500" under a comma-separator
		// culture.
		priceLB.text = price.ToString ("##,#");
		if (GameDB.instance._isPurchaseScene(scene_name)) {
			normGroup.SetActive (true);
			lockGroup.SetActive (false);
			buttonCollider.enabled=true;
			if(texture!=null){
				texture.color = Color.white;
			}
		} else {
			normGroup.SetActive (false);
			lockGroup.SetActive (true);	
			buttonCollider.enabled=false;
		}
	}

	void unlockScene(){
		GameDB.instance._PurchaseScene (scene_name);
		GameDB.instance._PurchaseCoin (price);
		normGroup.SetActive (true);
		lockGroup.SetActive (false);
		buttonCollider.enabled=true;
		if(texture!=null){
			texture.color = Color.white;
		}

	}

	void GUIPurchaseDialog__OnReturnDialog (DialogReturn returned)
	{
		// The handler unsubscribes before acting, so a later dialog from another source does not
		// unlock this scene again.
		GUIPurchaseDialog._OnReturnDialog -= new GUIPurchaseDialog.OnReturnDialog (GUIPurchaseDialog__OnReturnDialog);
		if (returned == DialogReturn.Confirm) {
			unlockScene();
		}
	}

	public void ClickBuyNow(){	
		if (GameDB.instance._GetCoin () >= price) {
			GUIPurchaseDialog._OnReturnDialog += new GUIPurchaseDialog.OnReturnDialog (GUIPurchaseDialog__OnReturnDialog);
			GUIPurchaseDialog.instance.ShowWindow (price);
		} else {
			NativeMessage.instance.ShowMessage(Localization.Get("NOT_MONEY"));
		}	
	}
}
