/*
 * Runs every delegate in the onClick list when the object receives OnClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIButton : MonoBehaviour {

	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		EventDelegate.Execute(onClick);
	}
}
