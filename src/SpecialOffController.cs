/*
 * Countdown label for a timed special offer, recomputed every frame from stored tick strings. It
 * hides its object when the offer was bought on the current day or later, when the start time lies
 * in the future, or when the duration has run out. Otherwise it shows the remaining time as
 * h:mm:ss.
 */
using UnityEngine;
using System;

public class SpecialOffController : MonoBehaviour 
{
    public UILabel content;

    public GameEntry gameEntry;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        long currentDayNumber = DateTime.Now.ToLocalTime().Ticks / 10000000 / 60 / 60 / 24;//1ticks为100纳秒，表示一天24*60*60*10000000 Ticks
        long buyDayNumber = long.Parse(GameSetting.GetInstance().playerConfiguration.lastSpecialOffBuyTime) / 10000000 / 60 / 60 / 24;
        if (buyDayNumber >= currentDayNumber)
        {
            // There is no return here, so the rest of the frame still runs and may write the label
            // once more; deactivation stops later Update calls.
            gameObject.SetActive(false);
        }

        long currentSecondNumber = DateTime.Now.ToLocalTime().Ticks / 10000000;
        long startSecondNumber = long.Parse(GameSetting.GetInstance().playerConfiguration.specialOffStartTime) / 10000000;

        long passed = currentSecondNumber - startSecondNumber;
        if (passed < 0)
        {
            Debug.Log("passed<0:" + passed);
            gameObject.SetActive(false);
            return;
        }

        long delta = GameSetting.GetInstance().playerConfiguration.specialOffDurationMin * 60 - passed;
        if (delta < 0)
        {
            Debug.Log("delta<0:" + delta + " passed:"+passed);
            gameObject.SetActive(false);
            return;
        }

        int h = 0;
        int m = 0;
        int s = 0;
        if (delta > 0)
        {
            h = (int)(delta / 60 / 60);
            m = (int)(delta / 60 % 60);
            // For delta 3725: h 1, m 2, s 5, shown as 1:02:05; hours are not padded.
            s = (int)(delta % 60);
        }

        string h_str = h.ToString();
        string m_str = m.ToString();
        string s_str = s.ToString();

        if (m_str.Length == 1)
        {
            m_str = "0" + m_str;
        }

        if (s_str.Length == 1)
        {
            s_str = "0" + s_str;
        }
        
        content.text = h_str + ":" + m_str + ":" + s_str;
    }
}
