/*
 * Sets its label to 100 over the maximum level count reported by GameDB.
 */
using UnityEngine;

public class GUIChallengeView : MonoBehaviour {

	// Use this for initialization
	void Start () {

		int level_count =  GameDB.instance._GetMaxLevel_V2();
		this.GetComponent <UILabel>().text = "100/"+level_count;
	
	}
}
