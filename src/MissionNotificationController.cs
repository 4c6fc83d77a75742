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
	
	
	public void ShowNotification(string[] ws)
	{
		StartCoroutine(ShowNotificationDelay(ws));
	}
	
	IEnumerator ShowNotificationDelay(string[] ws)
	{
		foreach(string word in ws)
		{
			GameObject notificationPrefab = Instantiate(originalObject) as GameObject;
			notificationPrefab.SetActive(true);
			notificationPrefab.transform.parent = transform;
			notificationPrefab.transform.localPosition = new Vector3(0,0,0);
			notificationPrefab.transform.localScale = originalObject.transform.localScale;
			
			Debug.Log("ws:"+word);
			float time = notificationPrefab.GetComponent<MissionNotificationWord>().ShowNotification(word);
			// Waits the time the word returns, so the next word spawns 0.2 s after the previous
			// one starts rising and fading.
			yield return new WaitForSeconds(time);
		}
	}
}
