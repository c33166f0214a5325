/*
 * Counts down to a repeating event and carries the countdown across sessions. Timer_ loads the
 * saved remaining seconds (default targetSeconds) and subtracts the real time since the saved
 * timestamp. It then ticks once per second while updating the Text, invokes TimerEvent and
 * restarts itself with a fresh targetSeconds. OnDestroy saves the remaining seconds and a
 * semicolon-separated local timestamp. OnApplicationPause saves the timestamp on pause and
 * subtracts the elapsed time on resume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Timer : MonoBehaviour
{
    public int targetSeconds = 60;
    public string SecondsSaveKey = "SecondsSaveKey";
    public string DateTimeSaveKey = "DateTimeSaveKey";
    char separateSign = ';';

    [Space(7)]
    [SerializeField] private Text timer;
    int secondsForOpen;

    [SerializeField] private UnityEvent TimerEvent;

    [HideInInspector] public int specialMinutes = 0;

    void Start()
    {
        StartCoroutine(Timer_());
    }

    IEnumerator Timer_()
    {
        // A saved 40 with 25 seconds away gives 15, and a saved 40 with 100 seconds away gives
        // -60.
        secondsForOpen = PlayerPrefs.GetInt(SecondsSaveKey, targetSeconds);
        secondsForOpen -= GetSecondSinceLastSession();


        while (secondsForOpen > 0)
        {
            // Decremented before display, so from 15 the first value shown is 14, and the loop
            // ends after 15 ticks at 0.
            secondsForOpen--;

            timer.text = SecondsToClockFormat_specialMinutes(secondsForOpen);

            yield return new WaitForSeconds(1);
        }

        // Zero is reached through the loop or a zero start; a negative start skips the loop and
        // goes to the else branch.
        if (secondsForOpen == 0)
        {
            TimerEvent.Invoke();
        }
        else if(secondsForOpen < 0)
        {
            // With targetSeconds 60, -130 becomes 130, and 130 / 60 fires 2 events at once while
            // the remainder of 10 is dropped.
            secondsForOpen = Mathf.Abs(secondsForOpen);
            int _count = secondsForOpen / targetSeconds;

            for (int i = 0; i < _count; i++)
            {
                TimerEvent.Invoke(); //Times without waiting
            }
        }

        // Reset before restarting, so the next cycle starts from a full targetSeconds with no
        // elapsed time left to subtract.
        PlayerPrefs.SetInt(SecondsSaveKey, targetSeconds);
        PlayerPrefs.DeleteKey(DateTimeSaveKey);

        // Waits one frame before starting the next cycle.
        yield return null;
        StartCoroutine(Timer_());
    }

    string SecondsToClockFormat_specialMinutes(float seconds)
    {
        const int SECONDS_IN_HOUR = 3600;
        const int SECONDS_IN_MINUTE = 60;

        float hours = Mathf.Clamp((int)(seconds / SECONDS_IN_HOUR), 0, Mathf.Infinity);
        seconds -= (hours * SECONDS_IN_HOUR);

        float minutes = Mathf.Clamp((int)(seconds / SECONDS_IN_MINUTE), 0, Mathf.Infinity);
        seconds -= (minutes * SECONDS_IN_MINUTE);

        string result_seconds = (seconds < 10 ? "0" + seconds : seconds.ToString());

        // When specialMinutes is 0, nothing is shown and secondsForOpen is set back to
        // targetSeconds, so the loop keeps running until specialMinutes changes. Otherwise it
        // shows specialMinutes - 1, a colon and the zero-padded seconds within the minute;
        // specialMinutes 3 with 75 seconds gives "2:15".
        string min = (specialMinutes - 1).ToString();

        if(specialMinutes == 0)
        {
            secondsForOpen = targetSeconds;
            return "";
        }
        else return min + ":" + result_seconds;
    }

    /// <summary>
    /// Pads both parts: 75 seconds gives "01:15", and because hours are removed first, 3675 also
    /// gives "01:15".
    /// </summary>
    string SecondsToClockFormat(float seconds)
    {
        const int SECONDS_IN_HOUR = 3600;
        const int SECONDS_IN_MINUTE = 60;

        float hours = Mathf.Clamp((int)(seconds / SECONDS_IN_HOUR), 0, Mathf.Infinity);
        seconds -= (hours * SECONDS_IN_HOUR);

        float minutes = Mathf.Clamp((int)(seconds / SECONDS_IN_MINUTE), 0, Mathf.Infinity);
        seconds -= (minutes * SECONDS_IN_MINUTE);

        string result_minutes = (minutes < 10 ? "0" + minutes : minutes.ToString());
        string result_seconds = (seconds < 10 ? "0" + seconds : seconds.ToString());

        return result_minutes + ":" + result_seconds;
    }

    void SaveDataTime()
    {
        var data = System.DateTime.Now;

        // Year;month;day;hour;minute;second with no padding, in the order
        // GetSecondSinceLastSession splits and reads back.
        string _dataTime = data.Year.ToString() + separateSign.ToString() +
                            data.Month.ToString() + separateSign.ToString() +
                            data.Day + separateSign.ToString() +
                            data.Hour + separateSign.ToString() +
                            data.Minute + separateSign.ToString() +
                            data.Second;

        PlayerPrefs.SetString(DateTimeSaveKey, _dataTime);

        print("Save data time: " + _dataTime);
    }

    int GetSecondSinceLastSession()
    {
        string _dataTime_loaded = PlayerPrefs.GetString(DateTimeSaveKey, "clear");

        // The "clear" default means no timestamp is saved, which counts as 0 elapsed seconds.
        if (_dataTime_loaded.Equals("clear")) return 0;

        string[] s = _dataTime_loaded.Split(separateSign);

        int Year = System.Convert.ToInt32(s[0]);
        int month = System.Convert.ToInt32(s[1]);
        int day = System.Convert.ToInt32(s[2]);
        int hour = System.Convert.ToInt32(s[3]);
        int minute = System.Convert.ToInt32(s[4]);
        int second = System.Convert.ToInt32(s[5]);

        var loaded_DataTime = new System.DateTime(Year, month, day, hour, minute, second);

        print("Loaded data time: " + loaded_DataTime.ToString());
        var current_DataTime = System.DateTime.Now;
        print("Current data time: " + current_DataTime.ToString());

        // Both sides use local time, and the span is truncated to whole seconds.
        System.TimeSpan span = System.DateTime.Now.Subtract(loaded_DataTime);

        return (int)span.TotalSeconds;
    }

    void OnDestroy()
    {
        PlayerPrefs.SetInt(SecondsSaveKey, secondsForOpen);
        SaveDataTime();
    }

    void OnApplicationPause(bool pause)
    {
        // On resume the elapsed time is taken off the running countdown, and the saved timestamp
        // is left in place.
        if (pause) SaveDataTime();
        else secondsForOpen -= GetSecondSinceLastSession();
    }
}
