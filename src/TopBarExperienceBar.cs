/*
 * Sets this bar's width to the player's level progress times the frame's width, and hides the bar
 * at zero or less. For example, a frame x-scale of 400 and a rate of 0.25 give 100.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TopBarExperienceBar : MonoBehaviour {
	public TopBarLogic topBarLogic;
	public Transform frame;
	
	public float rate;
	// Use this for initialization
	void Start () {
        updateData();
        Update();
	}
	
	// Update is called once per frame
	void Update () {
        if(rate <= 0)
            gameObject.SetActive(false);
        else
		{
			transform.localScale = new Vector3(frame.localScale.x*rate,transform.localScale.y,transform.localScale.z);
		}
	}
    
    public void updateData(){
        rate = topBarLogic.GetExperienceRate();
        if(rate <= 0)
            gameObject.SetActive(false);
        else
            gameObject.SetActive(true);
    }
}
