/*
 * Animates a UISlider from startValue to endValue over duration once startAnimation is set. Only
 * the fractional part of the current value is shown, so the bar refills once for each whole unit
 * passed.
 */
using UnityEngine;

public class SlideBarValueAnimation:MonoBehaviour
{
	public	float	startValue;						//	Start value
	public	float	endValue;						//	End value
	public	float	duration=0.5f;					//	Duration of the animation
	public	bool	startAnimation=false;			//	Start the animation flag
	
	private	float	startAnimationTime;
	private	UISlider	slider=null;

	void Start ()
	{
		slider=GetComponent<UISlider>();
		
	}
	
	void Update ()
	{
		//	Start the animation only once
		if (startAnimation && startAnimationTime<=0.0f)
			startAnimationTime=Time.time;
		//	Stop animation add a delay since my progress function is peculiar
        if (startAnimation && (startAnimationTime + duration + 0.1f) > Time.time && duration > 0.0f)
		{
            // Example: from 0.5 to 2.25, halfway gives 1.375 and a bar at 0.375. A value of
            // exactly 1.0 shows an empty bar.
            float currentProgress = Mathf.Lerp(startValue, endValue, (Time.time - startAnimationTime) / duration);
            if (currentProgress != 1.0f)
                slider.sliderValue = currentProgress - (int)currentProgress;
            else
                slider.sliderValue = 0.0f;
		}
	}
}
