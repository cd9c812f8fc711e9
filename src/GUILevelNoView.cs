/*
 * Labels itself LEVEL plus the active scene name with filter removed: scene Level12 with filter
 * Level gives LEVEL 12.
 */
using UnityEngine;

public class GUILevelNoView : MonoBehaviour {

	public string filter;

	// Use this for initialization
	void Start () {

		string myLevel = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		
		myLevel = myLevel.Replace (filter,string.Empty);

		
		GetComponent <UILabel>().text = "LEVEL "+myLevel;
	
	}
}
