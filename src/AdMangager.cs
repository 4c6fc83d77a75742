/*
 * Scene-level settings holder for fullscreen ad delays, camera shake tuning and the device
 * platform, published through the static Instance field. Awake initializes both SDKs and sets
 * Instance only while Instance is still null. AdTool reads isAndroidDebug through Instance on
 * Android.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdMangager : MonoBehaviour
{
    public static AdMangager Instance;

    public bool isAndroidDebug;
    [Header("任意界面进入主界面全屏延时")]
    public float selectMissondelaytime;
    [Header("暂停界面全屏延时")]
    public float pausedelaytime;
    [Header("结算界面全屏延时")]
    public float overdelaytime;
    [Header("退出游戏全屏延时")]
    public float exitdelaytime;

    [Header("随机到的最大幅度")]
    public float maxRandom = 180.0f;
    [Header("主摄像机微调系数")]
    public float MainCameraCoefficient = 0.6f;
    [Header("武器摄像机微调系数（抖动幅度主要是这个系数）")]
    public float WeaponCameraCoefficient = 0.6f;


    [Header("设备平台")]
    public EquipmentType EquipmentType = EquipmentType.Iphone;

    void Awake()
    {
        // Only the first Awake runs the SDK setup and claims Instance; a later copy leaves
        // Instance pointing at the first one.
        if (Instance == null)
        {
            Adunion4Unity.Instance.AdandPayInit();
            SwiftSDK.initSdk();
            Instance = this;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    /// <summary>
    /// Brute-force scan of every pair i &lt; j that returns the first match in i-then-j order, e.g.
    /// nums {2, 7, 11} with target 9 gives {0, 1}. With no match, or fewer than two elements, the
    /// result stays {0, 0}.
    /// </summary>
    public int[] TwoSum(int[] nums, int target)
    {
        int size = nums.Length;
        int[] indices = new int[2];
        bool found = false;
        for (int i = 0; i < size; i++)
        {
            for (int j = i + 1; j < size; j++)
            {
                if (nums[i] + nums[j] == target)
                {
                    indices[0] = i;
                    indices[1] = j;
                    found = true;
                    break;
                }
            }

            if (found)
                break;
        }

        return indices;
    }
}
