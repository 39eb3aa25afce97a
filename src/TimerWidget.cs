/*
 * Runs a stopwatch or a countdown in Update with Time.deltaTime and, if a Text is set, writes it
 * in one of three formats. StartTimer and StartCountDown choose the mode. Pause, Resume, Reset and
 * AddTime change the running state or value without changing the mode. A countdown stops at zero
 * and then runs its callback once.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TimerWidget : MonoBehaviour
{
    public enum Format { MINUTES_SECONDS, SECONDS, SECONDS_PLUS_1 }

    [Header("Not mandatory")]
    [SerializeField]
    private Text m_display;
    [SerializeField]
    private Format m_displayFormat;

    private float m_timer;
    private bool m_running;
    private bool m_countDown;
    private float m_time;

    private System.Action m_countDownFinishedCallback;

    public void SetDisplay(Text display)
    {
        m_display = display;
    }

    public bool IsRunning()
    {
        return m_running;
    }

    public float GetTime()
    {
        return m_timer;
    }

    /// <summary>
    /// Use this to start timer 
    /// </summary>
    public void StartTimer()
    {
        m_timer = 0;
        m_running = true;
        // A callback kept from an earlier countdown stays stored but is not run in stopwatch mode.
        m_countDown = false;
    }

    /// <summary>
    /// Used to work when not countdown. Resume stopwatch
    /// </summary>
    public void ResumeTimer()
    {
        // Keeps the current mode, so resuming after a countdown has finished ends again on the
        // next frame and calls the callback again.
        m_running = true;
    }

    /// <summary>
    /// Resets
    /// </summary>
    public void Reset()
    {
        // Does not change the running state or the display; the text updates only on the next
        // frame while running.
        if (m_countDown)
            m_timer = m_time;
        else
            m_timer = 0;
    }

    /// <summary>
    /// If on a default stopwatch or countdown .Just pauses it.
    /// </summary>
    public void PauseTimer()
    {
        m_running = false;
    }

    /// <summary>
    /// Count down from seconds to zero.
    /// </summary>
    public void StartCountDown(float seconds, Action callback = null)
    {
        m_time = seconds;
        m_timer = seconds;
        m_countDown = true;
        m_running = true;
        m_countDownFinishedCallback = callback;
    }

    public void AddTime(float seconds)
    {
        m_timer += seconds;
    }

    private void Update()
    {
        if (m_running)
        {
            if (m_countDown)
            {
                m_timer -= Time.deltaTime;

                // The value is clamped to zero and running stops before the callback, so the
                // callback sees zero and may start a new countdown.
                if (m_timer <= 0)
                {
                    m_timer = 0;
                    m_running = false;

                    if (m_countDownFinishedCallback != null)
                    {
                        m_countDownFinishedCallback();
                    }

                }
            }
            else
            {
                m_timer += Time.deltaTime;
            }

            // The display is written only while running, so it still shows the last value after a
            // pause or after a countdown ends.
            if (m_display != null)
            {
                switch (m_displayFormat)
                {
                    case Format.MINUTES_SECONDS:

                        // 125.7 seconds gives minutes "02" and seconds "05", shown as "02:05".
                        string minutes = Mathf.Floor(m_timer / 60).ToString("00");
                        string seconds = Mathf.Floor(m_timer % 60).ToString("00");

                        m_display.text = minutes + ":" + seconds;
                        break;

                    case Format.SECONDS:

                        string timer = Mathf.Floor(m_timer).ToString();
                        m_display.text = timer;
                        break;

                    case Format.SECONDS_PLUS_1:

                        // 2.3 seconds remaining shows "3", and a finished countdown at 0 shows
                        // "1".
                        string timerPlus = Mathf.Floor(m_timer + 1).ToString();
                        m_display.text = timerPlus;
                        break;
                }
            }

        }

    }

}
