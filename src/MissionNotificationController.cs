/*
 * Shows notification words one after another, cloning originalObject under this transform for
 * each.
 */
using UnityEngine;
using System.Collections;

public class MissionNotificationController : MonoBehaviour {
	public GameObject originalObject;
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	
	public void ShowNotification(string[] words)
	{
		StartCoroutine(ShowNotificationDelay(words));
	}
	
	IEnumerator ShowNotificationDelay(string[] words)
	{
		foreach(string word in words)
		{
			GameObject notification = Instantiate(originalObject) as GameObject;
			notification.SetActive(true);
			notification.transform.parent = transform;
			notification.transform.localPosition = new Vector3(0,0,0);
			notification.transform.localScale = originalObject.transform.localScale;
			
			Debug.Log("ws:"+word);
			float time = notification.GetComponent<MissionNotificationWord>().ShowNotification(word);
			// Waits the time the word returns, so the next word spawns 0.2 s after the previous
			// one starts rising and fading.
			yield return new WaitForSeconds(time);
		}
	}
}
