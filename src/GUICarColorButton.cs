/*
 * Raises the static _ChangeCarColor event with this button's colorIndex when clicked, if anyone
 * subscribes.
 */
using UnityEngine;

public class GUICarColorButton : MonoBehaviour {

	public int colorIndex = 0;
	public delegate void ChangeCarColor(int index);
	public static event ChangeCarColor _ChangeCarColor;

	void OnClick()
	{
		if(_ChangeCarColor!=null)
		{
			_ChangeCarColor(colorIndex);
		}
	}
}
