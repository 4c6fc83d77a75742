/*
 * Menu controller with on-screen test buttons drawn by OnGUI and delayed coroutines that end early
 * when a new level is loading.
 */
using UnityEngine;
using System.Collections;

public class MainMenuCtr : MonoBehaviour
{
	private const float OpenTrigger = 4f;
	public GameObject clickMask;
	private bool startOpenTimer;
	private bool isOpenSuccess;
	private float giftOpenTimer;	
	void Awake()
	{
		// Single touch only, set in Awake before any input arrives.
		Input.multiTouchEnabled = false;	
	}
	IEnumerator showNotification()
	{
		yield return new WaitForSeconds(2);
	
	}
	IEnumerator showAd()
	{
		yield return new WaitForSeconds(3);
		// A level load in progress ends the coroutine right after the wait.
		if(Application.isLoadingLevel){yield break;}//loading new level interrupt 
	}
	IEnumerator showAdLong()
	{
		yield return new WaitForSeconds(3.5f);
		
		if(Application.isLoadingLevel){yield break;} //loading new level interrupt
		
	}
	private void OnGUI()
	{
		// These IMGUI buttons are 100-pixel squares stacked down the screen's left edge.
		if(GUI.Button(new Rect(0,0,100,100),"noti"))
		{
			StartCoroutine(showNotification());
		}
		if(GUI.Button(new Rect(0,120,100,100),"AD"))
		{
			
			StartCoroutine(showAd());
		}
		if(GUI.Button(new Rect(0,250,100,100),"offer"))
		{
			
			ClickFreeGold();
		}
		if(GUI.Button(new Rect(0,380,100,100),"gift"))
		{
			OpenGiftDialog();

		}
		if(GUI.Button(new Rect(0,510,100,100),"vungle"))
		{
		}

	}

	private static bool isShowAd = true;
	
	private void ClickPlay ()
	{

		if(!Application.isLoadingLevel)
		{
		}
	}

	private void ClickRate()
	{
		// The URL opens only while isOpenSuccess is false, that is after OnPressRateBtn cleared it
		// and before OpenGiftDialog sets it again.
		if(!isOpenSuccess)

		{
			Application.OpenURL("market://details?id=com.lantevan.hellzombie");
		}
	}
	private void ClickMore()
	{
	}
	void  ClickFreeGold ()
	{
	}
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
		}
	}
	private void OpenGiftDialog()
	{
		isOpenSuccess = true;
	}
	private void OnPressRateBtn()
	{
		// Pressing starts a fresh timer and clears the success flag; releasing stops and zeroes
		// the timer.
		this.startOpenTimer = true;
		this.giftOpenTimer = 0f;
		this.isOpenSuccess = false;
	}
	private void OnReleaseRateBtn()
	{
		this.startOpenTimer = false;
		this.giftOpenTimer = 0f;
		
	}
	
}
