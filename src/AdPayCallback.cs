/*
 * Receives purchase results as strings through handleResult and forwards them to the actions
 * stored by SetCallback. Awake stores the newest instance in the static field and keeps its
 * GameObject across scene loads.
 */
using System;
using UnityEngine;

public class AdPayCallback : MonoBehaviour
{
    Action<string> successCallback;
    Action failCallback;

    public static AdPayCallback Instance
    {
        get
        {
            return mInstance;
        }
    }
    private static AdPayCallback mInstance;

    public static int _id;

    public static string  _sku = string.Empty;

    void Awake()
    {
        Debug.Log("+++AdPayCallback Awake: ");
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void handleResult(string result)
    {
        Debug.Log("+++AdPayCallback handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            // Field 0 is the status; on "1", field 1 is passed on as the pay id, so a success
            // string needs a comma and a second field, e.g. "1,otd0003" passes "otd0003".
            string[] results = result.Split(',');

            if (results[0].Equals("1"))
            {
                Debug.Log("+++AdPayCallback payid : " + results[1]);
                // IsPrice is written only when a success action is registered, and neither action
                // is cleared after it runs.
                if (successCallback != null)
                {
                    successCallback(results[1]);

                    // 付费成功
                    PlayerPrefs.SetString("IsPrice", "true");
                }
            }
            else
            {
                if (failCallback != null)
                {
                    failCallback();
                }
            }
        }
    }

    /// <summary>
    /// 设置回调
    /// </summary>
    /// <param name="sucessAction"></param>
    /// <param name="failAction"></param>
    public void SetCallback(Action<string> sucessAction, Action failAction)
    {
        successCallback = sucessAction;
        failCallback = failAction;
    }
}
