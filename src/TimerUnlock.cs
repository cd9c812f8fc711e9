/*
 * Runs a countdown whose end time is stored in PlayerPrefs under timerKey, reading the current
 * time from UnbiasedTime. The end time is written on pause, disable and quit and read again on
 * resume, so the countdown carries over between sessions. Each frame shows the time left in
 * timerLB with the button collider off, or "[PLAY]" with it on once the end passes. ResetTimer
 * starts a new countdown of backTime seconds and saves it at once.
 */
using System;
using UnityEngine;

public class TimerUnlock : MonoBehaviour
{
    private DateTime unbiasedTimerEndTimestamp;
    public string timerKey;
    public UILabel timerLB;
    public int backTime;
    [Header("Debug")]
    public bool reset;
    public bool endTimer;
    public BoxCollider buttonCollider;

    void Awake()
    {
        // With no stored timestamp, the countdown ends backTime seconds from now.
        unbiasedTimerEndTimestamp = ReadTimestamp(timerKey, UnbiasedTime.Instance.Now().AddSeconds(backTime));
    }

    void OnApplicationPause(bool paused)
    {
        // paused is true when the app is going into the background
        if (paused)
        {
            WriteTimestamp(timerKey, unbiasedTimerEndTimestamp);
        }
        // paused is false when the app is coming back into the foreground
        else
        {
            unbiasedTimerEndTimestamp = ReadTimestamp(timerKey, UnbiasedTime.Instance.Now().AddSeconds(backTime));
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (reset)
        {
            reset = false;
            ResetTimer();
        }

        var timeLeft = unbiasedTimerEndTimestamp - UnbiasedTime.Instance.Now();
        var timeLeftStr = "[PLAY]";
        if (timeLeft.TotalSeconds > 0)
        {
            // Hours drops whole days, so 26 hours left shows as 2:00:00.
            timeLeftStr = "[" + string.Format("{0}:{1:D2}:{2:D2}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds) + "]";
            // A new countdown, as after ResetTimer, turns the button off again.
            endTimer = false;
            buttonCollider.enabled = endTimer;
        }
        else
        {
            endTimer = true;
            buttonCollider.enabled = endTimer;
        }

        timerLB.text = timeLeftStr;
    }
    void OnDisable()
    {
        WriteTimestamp(timerKey, unbiasedTimerEndTimestamp);
    }

    void OnApplicationQuit()
    {
        WriteTimestamp(timerKey, unbiasedTimerEndTimestamp);
    }
    void WriteTimestamp(string key, DateTime time)
    {
        // ToBinary keeps the DateTime kind, so FromBinary in ReadTimestamp restores the same
        // instant.
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

    DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        // The "0" default makes a missing key fall back to defaultValue.
        long temp = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (temp == 0)
        {
            return defaultValue;
        }
        else
        {
            return DateTime.FromBinary(temp);
        }
    }

    public void ResetTimer() {
        Debug.Log("Reset Timer");
        unbiasedTimerEndTimestamp = UnbiasedTime.Instance.Now().AddSeconds(backTime);
        WriteTimestamp(timerKey, unbiasedTimerEndTimestamp);
    }
}
