using UnityEngine;

public class ProfileManager : MonoBehaviour {
	
	public UILabel level;
	public UISlider levelRateProgress;
	public UILabel missions;
	public UILabel kills;
	public UILabel deaths;
	public UILabel headshots;
	public Transform CameraObject;
	public GameObject PopupWindowObject;
	
	
	// Use this for initialization
	void Start () {
		updateData();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void updateData(){
		level.text = GameSetting.GetInstance().playerConfiguration.GetLevel().ToString();
		levelRateProgress.sliderValue = GameSetting.GetInstance().playerConfiguration.GetLevelRate();
		missions.text = GameSetting.GetInstance().playerConfiguration.completeMissionsCount.ToString();
		kills.text = GameSetting.GetInstance().playerConfiguration.killZombieCount.ToString();
		deaths.text = GameSetting.GetInstance().playerConfiguration.deaths.ToString();
		headshots.text = GameSetting.GetInstance().playerConfiguration.shootHeadCount.ToString();
	}
	
	public void OnRateUs()
	{
		#if UNITY_ANDROID
			Application.OpenURL("market://details?id=com.lantevan.sniperzombie");
		#endif
	}
	
	public void OnMail()
	{
	}
}
