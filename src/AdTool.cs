/*
 * Shows an ad or video at a numbered position, either at once or after a delay, and routes the
 * outcome back to the caller. On iPhone, and on Android unless AdMangager.Instance.isAndroidDebug
 * is set, it passes the enum's integer to SwiftSDK.ShowAd and stores the callbacks on
 * AdVedioCallBack.Instance, which runs them when handleResult receives a result. In the Windows
 * editor or in Android debug mode, the success callback runs immediately and failure is never
 * reported. On other platforms nothing runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public sealed class AdTool
{
    /// <summary>
    /// 广告位置
    /// （10-15   20-100）
    /// </summary>
    public enum AdShowType
    {
        /// <summary>
        /// VideoAd01 is 21 and the following members count up to VideoAd08 = 28. TableScreenAd01
        /// restarts at 10, so TableScreenAd06 = 15. These integers are what ShowAd receives.
        /// </summary>
        VideoAd01 = 21, VideoAd02, VideoAd03, VideoAd04, VideoAd05, VideoAd06, VideoAd07, VideoAd08,
        TableScreenAd01 = 10, TableScreenAd02, TableScreenAd03, TableScreenAd04, TableScreenAd05, TableScreenAd06,
    }

    /// <summary>
    /// 延迟显示广告
    /// </summary>
    public static IEnumerator ShowAdAndVideoDelay(AdShowType position, float delayTime, Action sucessCallback = null, Action failCallback = null, bool ignoreTimeScale = true)
    {
        if (ignoreTimeScale)
        {
            // Polling realtimeSinceStartup each frame lets the delay elapse even when
            // Time.timeScale is 0, while WaitForSeconds uses scaled time.
            float begin = Time.realtimeSinceStartup;

            while (Time.realtimeSinceStartup < begin + delayTime)
            {
                yield return null;
            }
        }
        else
        {
            yield return new WaitForSeconds(delayTime);
        }

        Debug.Log("+++ShowAdAndVideoDelay:" + position + " " + delayTime);
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SwiftSDK.ShowAd((int)position);
            AdVedioCallBack.Instance.SetCallback(sucessCallback);
            AdVedioCallBack.Instance.SetFailCallback(failCallback);
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // debug mode
            if (sucessCallback != null)
            {
                sucessCallback();
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (AdMangager.Instance.isAndroidDebug)
            {
                if (sucessCallback != null)
                {
                    sucessCallback();
                }
            }
            else
            {
                SwiftSDK.ShowAd((int)position);
                AdVedioCallBack.Instance.SetCallback(sucessCallback);
                AdVedioCallBack.Instance.SetFailCallback(failCallback);
            }
        }
    }

    /// <summary>
    /// 推广切切
    /// </summary>
    public static void ShowAdAndVideo(AdShowType position, Action sucessCallback = null, Action failCallback = null)
    {
        Debug.Log("+++ShowAdAndVideo: " + position);

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SwiftSDK.ShowAd((int)position);
            AdVedioCallBack.Instance.SetCallback(sucessCallback);
            AdVedioCallBack.Instance.SetFailCallback(failCallback);
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // debug mode
            if (sucessCallback != null)
            {
                sucessCallback();
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (AdMangager.Instance.isAndroidDebug)
            {
                if (sucessCallback != null)
                {
                    sucessCallback();
                }

                // Returning here keeps debug mode from also reaching the real ShowAd call below.
                return;
            }

            SwiftSDK.ShowAd((int)position);
            AdVedioCallBack.Instance.SetCallback(sucessCallback);
            AdVedioCallBack.Instance.SetFailCallback(failCallback);
        }
    }
}
