/*
 * Shows each reported car hit as a localized damage label that fades in through a tween, until the
 * finish event fires. Subscriptions follow OnEnable and OnDisable, and the finish handler clears a
 * flag that mutes all later hits.
 */
using UnityEngine;

public class GUIDamageView : MonoBehaviour {

	string crashKey = string.Empty;
	public TweenAlpha tAlpha;
	bool en=true;
	void Start () {

		crashKey = Localization.Get("DAMAGE");

	}
	 void FinishDedect__OnFinishLine ()
	{
		en = false;

	}

	void OnDisable()
	{
		CarDamage._OnDamage-=CarDamage__OnDamage;
		FinishDedect._OnFinishLine -=FinishDedect__OnFinishLine;
	}
	void OnEnable()
	{
		CarDamage._OnDamage+=CarDamage__OnDamage;
		FinishDedect._OnFinishLine +=FinishDedect__OnFinishLine;
	}

	void CarDamage__OnDamage (float damage)
	{

		if(!en)
		{
			return;
		}

		// Rounded, then scaled by 10: a hit of 2.6 shows as 30.
		int val = Mathf.RoundToInt(damage);
		val *= 10;

		GetComponent <UILabel>().text = crashKey+" "+val.ToString();
			
				tAlpha.from =1;
				tAlpha.ResetToBeginning ();

				tAlpha.Play (true);

	}
	
	public void finishTween()
	{
	}
}
