/*
 * Shows the current healthGui value on the attached legacy GUIText in textColor. Every frame it
 * rewrites the text and places it at a fixed fraction of the screen size.
 */
using UnityEngine;

public class HealthText : MonoBehaviour
{	
	public float healthGui;
	
	public Color textColor;
	
	public float horizontalOffset = 0.0425f;
	public float verticalOffset = 0.075f;
	
	void Start()
	{
		guiText.material.color = textColor;
		
		
		
	}


	void Update()
	{
		guiText.text = "Health : " + healthGui.ToString();
		// The offset follows the screen size: on a 1920x1080 screen the defaults give about (81.6,
		// 81) pixels.
		guiText.pixelOffset = new Vector2(Screen.width*horizontalOffset, 
		                                  Screen.height*verticalOffset);
	}


}
