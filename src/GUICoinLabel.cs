using UnityEngine;

/// <summary>
/// Shows the coin total once at start, then follows every refresh event.
/// </summary>
public class GUICoinLabel : MonoBehaviour {

	// Use this for initialization
	void Start () {

		GameDB DB =  GameObject.Find("DATABASE").GetComponent <GameDB>();
		int value = DB._GetCoin ();

		// With "##,#" a value of 12345 shows as "12,345"; a value of zero renders as an empty
		// string.
		GetComponent <UILabel>().text = value.ToString("##,#");
	}

	void Awake () {
		
		// Subscribes once, as it unsubscribes once on destroy, and follows the balance while hidden.
		GameDB._OnRefreshCoin+=GameDB__OnRefreshCoin;
	
	}

	void OnDestroy()
	{
		
		GameDB._OnRefreshCoin-=GameDB__OnRefreshCoin;
		
		
	}

	void GameDB__OnRefreshCoin (int Coin)
	{
		GetComponent <UILabel>().text = Coin.ToString("##,#");
	}

}
