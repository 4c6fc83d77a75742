/*
 * Drives the loading scene: loads the scene named in levelName without activating it, eases the
 * progress bar toward the reported progress, and activates the scene once the bar reaches 1. A
 * random background and tip are picked at start while a coroutine cycles the loading dots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;


public class LoadingScenLogic : MonoBehaviour
{

	/// <summary>
	/// Must be set before this scene starts; when null nothing loads and the bar stays put.
	/// </summary>
	public static string levelName;
	AsyncOperation async = null;
	public UISlider progressBar;
	public UISprite[] loadingPoint;
	public UISprite bg;
	public UILabel label;
	
	public float pointAnimationDuration = 2.0f;
	
	public float lastCheckRate = 0;
	void Start ()
	{
		lastCheckRate = 0;
		
		foreach (UISprite point in loadingPoint)	
		{
			point.gameObject.SetActive(false);
		}

		loadAsync();
		
		StartCoroutine(pointAnimation());
		
		
		// Integer Range excludes the upper bound, so this picks 1 or 2 with equal odds.
		if(UnityEngine.Random.Range(1,3)==1)
		{
			bg.spriteName = "loading1";
		}
		else
		{
			bg.spriteName = "loading2";
		}
		
		label.text = GameSetting.GetInstance().tips[UnityEngine.Random.Range(0,GameSetting.GetInstance().tips.Length)];
	}
	
	
	void Update ()
	{
		
		if (async!=null)
		{
										
			// Returns while progress is unchanged and loading not done; once the target is 1 it
			// always returns, so each real change starts exactly one tween.
			if((lastCheckRate== async.progress || lastCheckRate>=0.9f) && (lastCheckRate>=1 || !async.isDone))
			{
				return;
			}
			
			lastCheckRate = async.progress;
							
			// With activation held back Unity's progress stops at 0.9, so 0.9 or done counts as
			// full and sets the target to 1.
			if(async.isDone || lastCheckRate >=0.9f)
			{
				lastCheckRate = 1;
			}
			
			// The running tween is stopped and removed first so two tweens never fight over the
			// bar.
			iTween.Pause(gameObject);
			DestroyImmediate(GetComponent<iTween>());

			iTween.ValueTo(gameObject,iTween.Hash(
                   "from", progressBar.sliderValue,	
                   "to", lastCheckRate,
                   "time", 0.8f,     
                   "easetype", iTween.EaseType.easeOutQuad,             
                   "onupdate","OnUpdate"
					));
			
		}
	
	
	}
	
	public void OnUpdate(float v)
	{
		progressBar.sliderValue = v;
		if(v>=1)
		{
			// The held scene activates only here, after the eased bar reaches 1.
			async.allowSceneActivation = true;
		}
	}
	
	private void loadAsync()
	{
		if(levelName!=null)
		{

			
			async = Application.LoadLevelAsync(levelName);

			
			async.allowSceneActivation = false;
		
		}
	}
	
	/// <summary>
	/// Shows the dots one by one, waits, hides all, waits again; 4 dots over 2 seconds gives 0.5 s
	/// steps.
	/// </summary>
	IEnumerator pointAnimation()
	{
		
		
		float deltaTime = pointAnimationDuration/(loadingPoint.Length);
		while(true)
		{		

			for(int i=0;i<loadingPoint.Length;i++)
			{
				yield return new WaitForSeconds(deltaTime);

				loadingPoint[i].gameObject.SetActive(true);
				
			}
			yield return new WaitForSeconds(deltaTime);
			for(int i=loadingPoint.Length-1;i>=0;i--)
			{
				loadingPoint[i].gameObject.SetActive(false);
				
			}
			
			yield return new WaitForSeconds(deltaTime);
			
		}
	}
	

}
