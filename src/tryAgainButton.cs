/*
 * Counts down on a label, then enables the collider and shows TRY AGAIN; a click restarts the
 * level. The end time comes from UnbiasedTime and is kept under timerKey as DateTime binary text.
 */
using UnityEngine;
using System;

public class tryAgainButton : MonoBehaviour {
    
    public UILabel tryLB;
    public string timerKey;
    private DateTime unbiasedTimerEndTimestamp;
    private string unbiasedFormatted = string.Empty;
    public int backTime;
    public BoxCollider coll;
    

	// Use this for initialization
	void Start () {
        ResetTimer();
        // ResetTimer has just stored a fresh end time, so this read returns it and each Start
        // begins a full backTime countdown.
        unbiasedTimerEndTimestamp = ReadTimestamp(timerKey, UnbiasedTime.Instance.Now().AddSeconds(backTime));
    }
	
	// Update is called once per frame
	void Update () {

        var unbiasedTimeLeft = unbiasedTimerEndTimestamp - UnbiasedTime.Instance.Now();
        if (unbiasedTimeLeft.TotalSeconds > 0)
        {
             // 125 seconds left shows 0:02:05; whole days of the span are not displayed.
             unbiasedFormatted = string.Format("{0}:{1:D2}:{2:D2}", unbiasedTimeLeft.Hours, unbiasedTimeLeft.Minutes, unbiasedTimeLeft.Seconds);
            tryLB.text = unbiasedFormatted;
        }
        else
        {
            coll.enabled=true;
			tryLB.text="TRY AGAIN";
        }
	}

    private DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        Int64 temp = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        // A missing key reads as "0", which parses to zero and selects the default.
        if (temp == default(Int64))
            return defaultValue;
        else
            return DateTime.FromBinary(temp);
    }

    public void ResetTimer()
    {
        unbiasedTimerEndTimestamp = UnbiasedTime.Instance.Now().AddSeconds(backTime);
        WriteTimestamp(timerKey, unbiasedTimerEndTimestamp);
    }

    private void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }
    void OnClick()
    {

        SceneLoader.RestartLevel();

    }
}
