/*
 * Averages the frame rate over each updateInterval and draws frame time and FPS at the top left,
 * green from 30, yellow from 10, red below.
 */
using UnityEngine;

public class FrameCounter : MonoBehaviour {
	public float updateInterval = 0.5f;  
	
	private float accum = 0;
	private int frames = 0;
	private float timeLeft;  

	private string text = string.Empty;
	private GUIStyle style;
	
	void Awake(){
		style = new GUIStyle ();
	}

	void Start()  
	{  
		timeLeft = updateInterval;  
	}
	void Update()  
	{  
		//计算每帧的渲染时间，以及部分其他信息的刷新
		timeLeft -= Time.deltaTime;  
		// timeScale divided by the scaled deltaTime gives this frame's real-time rate. Example: 30
		// frames of 1/60 s give accum 1800, fps 60 and TPF 16.67 ms.
		accum += Time.timeScale / Time.deltaTime;  
		++frames;  
		if( timeLeft <= 0.0 )  
		{  
			//计算帧率
			float fps = accum / frames;  
			this.text = "TPF: " + (1000f / fps).ToString("f2") + "ms\n";
			this.text = this.text + "FPS: " + fps.ToString("f2");

			timeLeft = updateInterval;  
			accum = 0.0F;  
			frames = 0;
			//改变颜色
			if( fps >= 30 )  
			{  
				style.normal.textColor = Color.green;
			}  
			else if( fps >= 10 )  
			{  
				style.normal.textColor = Color.yellow;
			}  
			else  
			{  
				style.normal.textColor = Color.red;
			}
		}  
	}
	void OnGUI(){
		GUI.Label (new Rect(50, 0, 100, 100), text,this.style);
	}
}
