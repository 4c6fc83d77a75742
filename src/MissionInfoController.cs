/*
 * Fills the mission details popup from mission: description, recommended weapon, scene picture,
 * reward slots and difficulty marks; the caller sets mission and calls UpdateUI. OnStart either
 * shows GameEntry's grenade popup or goes straight to OnStart02, which records the mission and
 * current weapon, may swap in the AK47, and loads the scene through the loading screen.
 * OnGotoRecomendWeapon opens the weapon scene with the recommended weapon passed along.
 */
using UnityEngine;

public class MissionInfoController : MonoBehaviour {
	public StaticMissionContent.Mission mission;
	
	public UILabel missionDescription;
	public UISprite recommendWeaponSprite;
	
	public UISprite missionScenSprite;
	
	public GameObject[] rewardSlotObjects;
	public UISprite[] rewardSlotSprites;
	public UILabel[] rewardSlotLabels;

	public UISprite[] difficultySprites;
	
	public GameObject recommendObj;

	void Start () {
	
	}
	
	void Update () {
		// Escape closes the popup only after tutorials are over.
		if(Input.GetKeyUp(KeyCode.Escape)&&GameSetting.GetInstance().isTutorialsOver)
		{
			OnClose();
		}
	}
	
	public void UpdateUI()
	{
		if(mission != null)
		{
			
		
			
			missionDescription.text = WordManager.Trim(mission.missionDescription);
			
			
			
			UserWeapon recommendWeapon = null;
			// An id must be longer than one character to count; otherwise the recommendation box
			// is hidden.
			if(mission.recommendWeapon!=null&&mission.recommendWeapon.Length>1)
			{
				recommendWeapon = GameSetting.GetInstance().weaponWithId(mission.recommendWeapon);
			}
			
			if(recommendWeapon!=null)
			{
				recommendWeaponSprite.spriteName = recommendWeapon.name;
				recommendObj.SetActive(true);
			}
			else
			{
				recommendObj.SetActive(false);
			}

			
			
			missionScenSprite.spriteName = mission.scenShortcut;
			
			
			// Slots fill in the order cash, gold, item, so a mission with only gold and an item
			// uses slots 0 and 1.
			int slotIndex = 0;
			if(mission.cash>0)
			{
				rewardSlotObjects[slotIndex].SetActive(true);
				rewardSlotSprites[slotIndex].spriteName = "cash";
				rewardSlotLabels[slotIndex].text = mission.cash.ToString();
				slotIndex++;
			}
			
			if(mission.gold>0)
			{
				rewardSlotObjects[slotIndex].SetActive(true);
				rewardSlotSprites[slotIndex].spriteName = "gold";
				rewardSlotLabels[slotIndex].text = mission.gold.ToString();
				slotIndex++;
			}
			
			

			if(mission.reward_item_id.Length>0)
			{
				string id = mission.reward_item_id;
				
				WeaponConfiguration.ShopItem reward = null;
				
				// Only the seven configured items checked here can appear as an item reward; any
				// other id leaves reward null and adds no item slot.
				if(id==GameSetting.GetInstance().weaponConfiguration.normalGrenade.id)
				{
					reward = GameSetting.GetInstance().weaponConfiguration.normalGrenade;
				}
				
				if(id==GameSetting.GetInstance().weaponConfiguration.highGrenade.id)
				{
					reward = GameSetting.GetInstance().weaponConfiguration.highGrenade;
				}
				
				if(id==GameSetting.GetInstance().weaponConfiguration.burnGrenade.id)
				{
					reward = GameSetting.GetInstance().weaponConfiguration.burnGrenade;
				}
				if(id==GameSetting.GetInstance().weaponConfiguration.healthRecover.id)
				{
					reward = GameSetting.GetInstance().weaponConfiguration.healthRecover;
				}
				if(id==GameSetting.GetInstance().weaponConfiguration.timeFreeze.id)
				{
					reward = GameSetting.GetInstance().weaponConfiguration.timeFreeze;
				}
				if(id==GameSetting.GetInstance().weaponConfiguration.headLargen.id)
				{
					reward = GameSetting.GetInstance().weaponConfiguration.headLargen;
				}
				if(id==GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget.id)
				{
					reward = GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget;
				}
		
				if(reward!=null)
				{

					rewardSlotObjects[slotIndex].SetActive(true);
					rewardSlotSprites[slotIndex].spriteName = reward.altasName;
					rewardSlotLabels[slotIndex].text = mission.reward_item_num.ToString();
					slotIndex++;
				}
			}
			// Hides every slot after the last one filled, for example slots 2 onward when only
			// cash and gold were shown.
			for(int i = slotIndex;i<rewardSlotObjects.Length;i++)
			{
				rewardSlotObjects[i].SetActive(false);
			
			}
			
			for(int i= 0;i<difficultySprites.Length;i++)
			{
				// Difficulty 2 with five sprites marks the first two red and the other three gray.
				if(i<mission.difficulty)
				{
					difficultySprites[i].spriteName = "missionDifficultyGrayRed";
				}else{
					difficultySprites[i].spriteName = "missionDifficultyGray";
				}
			}
			

		}
	}
	

	public void OnClose()
	{
		Destroy(gameObject);
	}

	public void OnStart()
	{
		// After the tutorials, starting goes through GameEntry's grenade popup when that object
		// exists; during them the mission loads directly.
		if(GameSetting.GetInstance().isTutorialsOver)
		{
			GameEntry main = FindObjectOfType<GameEntry>();
			if(main!=null)
			{
				main.grenadePopup.SetActive(true);
			}
			
		}else{
			OnStart02();
		}
	}
	
	public void OnStart02()
	{
		LevelController.nextMission = mission;
		
		// Saved before TryUseAk47 may replace mainWeapon, so the earlier weapon stays known.
		GameSetting.GetInstance().oldMainWeapon = GameSetting.GetInstance().mainWeapon;
		
		TryUseAk47();
		

		LevelController.GetInstance().loadLevelWithLoadingScen(mission.scen);
	}
	
	
	private void TryUseAk47()
	{
		// Applies only when exactly 10 missions are complete; the weapon is matched by name and,
		// when found, becomes the main weapon with IsSaveGun cleared.
		if(GameSetting.GetInstance().playerConfiguration.completeMissionsCount==10)
		{
			UserWeapon weaponAk47 = null;
			for(int i=0;i<GameSetting.GetInstance().weapons.Length;i++)
			{
				if(GameSetting.GetInstance().weapons[i].name.Equals("AK47")){
					weaponAk47 = GameSetting.GetInstance().weapons[i];
				}
			}
			
			if(weaponAk47!=null){
				GameSetting.GetInstance().IsSaveGun = false;
				GameSetting.GetInstance().mainWeapon = weaponAk47;
				
			}
		}
	}
	
	public void OnGotoRecomendWeapon()
	{
		UserWeapon recommendWeapon = null;
		if(mission.recommendWeapon!=null&&mission.recommendWeapon.Length>1)
		{
			recommendWeapon = GameSetting.GetInstance().weaponWithId(mission.recommendWeapon);
		}
		
		if(recommendWeapon!=null)
		{
			// The weapon reaches the weapon scene through transmitObject; with no recommendation
			// nothing happens.
			LevelController.GetInstance().transmitObject = recommendWeapon;
			LevelController.GetInstance().loadLevel("weapon");
		}
	}
	
	
	
}
