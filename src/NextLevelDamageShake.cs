/*
 * Pulses the attached label's alpha.
 */
using UnityEngine;

/// <summary>
/// 下一关伤害增加字体的闪烁效果
/// </summary>
public class NextLevelDamageShake : MonoBehaviour {
	private UILabel label;

	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		//	alpha←0–1循环  
		float f = Time.time - ((int)(Time.time / 2))*2;  
		// Folding the 0–2 remainder gives a triangle wave: at 3.5 s the remainder is 1.5, so alpha
		// is 0.5.
		if( f > 1 ){  
		    f = 2 - f;  
		} 

		Color c = label.color;
		c.a = f;
		label.color =c;
	}
}
