/*
 * Drives the first scene: it shows ba for three seconds, hides it, then loads the Equip scene in
 * the background with activation held back. After three more seconds it copies isJalrano from the
 * player configuration, records the first launch, lets the new scene activate and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class FirstLoadSceneCtr : MonoBehaviour {

	private AsyncOperation async;

	public GameObject ba;

	// Use this for initialization
	void Awake () {
		GameSetting.GetInstance().isInstallFreedom = true;
	}

	// Use this for initialization
	void Start () {

		StartCoroutine (ShowBa());
	}

	IEnumerator ShowBa(){
		yield return new WaitForSeconds (3f);

		ba.SetActive (false);

		StartCoroutine (_Start ());
	}

	IEnumerator _Start() {
		//防止场景切换消除
		DontDestroyOnLoad(gameObject);

		// Holding activation keeps the current scene on screen until the wait and the player flags
		// below are done.
		async = Application.LoadLevelAsync ("Equip");
		async.allowSceneActivation = false;

		Debug.Log ("game load finish...");

		yield return new WaitForSeconds (3f);

		GameSetting.GetInstance ().isJalrano = GameSetting.GetInstance ().playerConfiguration.isJalrano;

		// This runs only on the first launch; it marks the launch as seen and stores 1 under
		// isNotification in PlayerPrefs.
		if(!GameSetting.GetInstance ().playerConfiguration.isNotFirstOpen){
			GameSetting.GetInstance ().playerConfiguration.isNotFirstOpen = true;
			PlayerPrefs.SetInt("isNotification", 1);
		}

		// Now let the scene display.
		async.allowSceneActivation = true;

		Destroy (this.gameObject);
	}

	//如果加载超时就直接加载进入主菜单
	IEnumerator TimeOut(){
		yield return new WaitForSeconds (2f);
		if(Application.loadedLevelName == "FirstLoad"){
			Application.LoadLevel("GamePanel");
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	void StartLoadAdSetting(){
	}

	void OnApplicationQuit(){
	}

	void showNotification() {
	}
}
