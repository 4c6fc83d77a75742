/*
 * Receives ad and video results through handleResult and runs the success or failure action that
 * AdTool stores with SetCallback and SetFailCallback. Awake makes the newest instance current and
 * keeps it across scene loads.
 */
using System;
using UnityEngine;

public class AdVedioCallBack : MonoBehaviour
{
    Action failCallback;
    Action callback;

    public static AdVedioCallBack Instance
    {
        get
        {
            return mInstance;
        }
    }

    private static AdVedioCallBack mInstance;

    void Awake()
    {
        Debug.Log("+++AdVedioCallBack Awake: ");
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 打开所有关卡结果
    /// </summary>
    /// <param name="result"></param>
    public void OpenAllModesResult(string result)
    {

    }

    /// <summary>
    /// 结果处理
    /// </summary>
    /// <param name="result">Result.</param>
    public void handleResult(string result)
    {
        Debug.Log("+++AdVedioCallBack handleResult: " + result);

        if (!string.IsNullOrEmpty(result))
        {
            // The result must be an integer string, or int.Parse throws FormatException. 1 means
            // success and any other number means failure.
            int resultCode = int.Parse(result);
            if (resultCode == 1)
            {
                Debug.Log("+++AdVedioCallBack");
                if (callback != null)
                {
                    callback();
                    // Each action is cleared after it runs, so a repeated result fires nothing.
                    // Only the branch taken is cleared; the other action stays until it is
                    // replaced.
                    callback = null;
                }
            }
            else
            {
                if (failCallback != null)
                {
                    failCallback();
                    failCallback = null;
                }
            }
        }
    }

    /// <summary>
    /// 设置视频回调
    /// </summary>
    public void SetCallback(Action action)
    {
        callback = action;
    }

    /// <summary>
    /// 设置视频失败回调
    /// </summary>
    public void SetFailCallback(Action action)
    {
        failCallback = action;
    }
}
