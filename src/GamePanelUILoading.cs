/*
 * Loops a loading indicator on elapsed time: the gs objects switch on one at a time, then off one
 * at a time, over 1.4 seconds.
 */
using UnityEngine;

public class GamePanelUILoading : MonoBehaviour {
	public GameObject[] gs = null;
	public float process = 0;
	public float lastCheckRate = 0;
	public float rate = 0;
	private float startTime = 0;
	// Use this for initialization
	void Start () {
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		float time = Time.time-startTime;
		// Each step lasts 0.1 s. For example, 0.95 s gives step 9, so half is 1 and index is 2:
		// gs[0] and gs[1] go off and the rest stay on.
		int index = (int)(time/0.1f);
		index = index%14;
		int half = index/7;
		index = index%7;
		for (int i = 0; i < gs.Length; i++)
		{
			if(half == 0)
			{
				if(i<index)
				{
					gs[i].SetActive(true);
				}
				else
				{
					gs[i].SetActive(false);
				}
			}
			else
			{
				if(i<index)
				{
					gs[i].SetActive(false);
				}
				else
				{
					gs[i].SetActive(true);
				}
			}
		}
	}
}
