/*
 * Stands in for SwiftSDK, the phone's ad and payment SDK. As the phone SDK does, it answers on a
 * later frame (through a hidden runner object kept across loads): ShowAd reports a finished video
 * ("1") to AdVedioCallBack; Pay reports a failed payment ("0,<payId>") to AdPayCallback; doRestore
 * finds no purchases and reports nothing. initSdk does nothing.
 * payAnswer gives that reply; only code in tests/ may replace it (to answer paid).
 */
using UnityEngine;
using System.Collections;

public static class SwiftSDK
{
	public static System.Func<string, string> payAnswer = payId => "0," + payId;

	private static SwiftSDKRunner runner;

	public static void initSdk()
	{
	}

	public static void ShowAd(int position)
	{
		Later(() => AdVedioCallBack.Instance.handleResult("1"));
	}

	public static void Pay(string payId)
	{
		string answer = payAnswer(payId);
		Later(() => AdPayCallback.Instance.handleResult(answer));
	}

	public static void doRestore()
	{
	}

	private static void Later(System.Action answer)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("SwiftSDK");
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<SwiftSDKRunner>();
		}
		runner.StartCoroutine(NextFrame(answer));
	}

	private static IEnumerator NextFrame(System.Action answer)
	{
		yield return null;
		answer();
	}
}

public class SwiftSDKRunner : MonoBehaviour
{
}
