/*
 * Special-offer popup that counts down the remaining time like SpecialOffController, but destroys
 * itself instead of hiding when the window is over. It picks its artwork from the stored offer
 * index and runs the purchase. OnBuy shows a loading indicator, starts a purchase for one of two
 * product ids and closes the popup at once. The success callback credits cash and gold and
 * refreshes the top bar, while the failure callback only clears the loading indicator.
 */
using UnityEngine;
using System;

public class SpecialOffPopupController : MonoBehaviour
{
    public UISprite sprite;
    public UILabel timeLabel;

    public GameEntry gameEntry;

    private WeaponConfiguration.Payment payment;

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
            // Only deactivates; execution continues and the countdown below is still computed this
            // frame.
            gameObject.SetActive(false);
        }

        long currentSecondNumber = DateTime.Now.ToLocalTime().Ticks / 10000000;
        long startSecondNumber = long.Parse(GameSetting.GetInstance().playerConfiguration.specialOffStartTime) / 10000000;

        long passed = currentSecondNumber - startSecondNumber;
        if (passed < 0)
        {
            Destroy(gameObject);
            return;
        }

        long delta = GameSetting.GetInstance().playerConfiguration.specialOffDurationMin * 60 - passed;
        if (delta < 0)
        {
            Destroy(gameObject);
            // Destroy takes effect at the end of the frame, so execution continues and the label
            // is written with zero.
            delta = 0;//一旦超时，不管有没有到23：59，只显示00：00：00
        }

        int h = 0;
        int m = 0;
        int s = 0;
        if (delta > 0)
        {
            h = (int)(delta / 60 / 60);
            m = (int)(delta / 60 % 60);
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

        timeLabel.text = h_str + ":" + m_str + ":" + s_str;
    }

    public void updateData()
    {
        int index = GameSetting.GetInstance().playerConfiguration.specialOffIndex;
        // An index at or past the array length only logs, and payment and the sprite keep whatever
        // they held before.
        if (index < GameSetting.GetInstance().weaponConfiguration.specialOffPayments.Length)
        {
            payment = GameSetting.GetInstance().weaponConfiguration.specialOffPayments[index];

            if (index == 0)
            {
                // Index 0 shows sprite "2", and any other valid index shows sprite "1".
                sprite.spriteName = "2";
            }
            else
            {
                sprite.spriteName = "1";
            }
        }
        else
        {
            Debug.LogError("specialOffPayments index error:"+index);
        }
    }

    public void OnBuy()
    {
        gameEntry.topBarLogic.showLoading(true);

        // The branch follows specialOffIndex directly, not the payment chosen in updateData: index
        // 0 buys product 10 for 150000 cash and 300 gold, and any other index buys product 11 for
        // 1000000 cash and 2000 gold.
        if (GameSetting.GetInstance().playerConfiguration.specialOffIndex == 0)
        {
            PaymentTool.PurchaseProduct(10, string.Empty,

                (str) =>
                {
                    GameSetting.GetInstance().addCash(150000);
                    GameSetting.GetInstance().addGold(300);

                    gameEntry.topBarLogic.updateUserInfo();
                    gameEntry.topBarLogic.showLoading(false);

                    // The name and amount lists are parallel, pairing cash with 150000 and gold
                    // with 300.
                    gameEntry.topBarLogic.ShowGetItem(new System.Collections.Generic.List<string>() { "cash", "gold" }, new System.Collections.Generic.List<int>() { 150000, 300 });
                }

                , () =>
                {
                    gameEntry.topBarLogic.showLoading(false);
                }

           );

            // Runs right after the purchase is started, not after it completes, so the popup
            // closes whatever the outcome; the callbacks use only gameEntry and GameSetting.
            Destroy(gameObject);
        }
        else
        {
            PaymentTool.PurchaseProduct(11, string.Empty,

                (str) =>
                {
                    GameSetting.GetInstance().addCash(1000000);
                    GameSetting.GetInstance().addGold(2000);

                    gameEntry.topBarLogic.updateUserInfo();
                    gameEntry.topBarLogic.showLoading(false);

                    gameEntry.topBarLogic.ShowGetItem(new System.Collections.Generic.List<string>() { "cash", "gold" }, new System.Collections.Generic.List<int>() { 1000000, 2000 });
                }

                , () =>
                {
                    gameEntry.topBarLogic.showLoading(false);
                }

            );

            Destroy(gameObject);
        }
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }
}
