/*
 * Holds the game's single shared settings object. On first access it loads the player
 * configuration and the item pack as JSON from PlayerPrefs, falling back to the bundled Resources
 * text assets, then runs the tutorial resets and the versionCode migrations, builds the weapon
 * list from the weapon table and loads the tips. Other code reaches it through GetInstance() and
 * changes playerConfiguration and userPack through the purchase, reward, equip and mission
 * methods, many of which end with save(). save() writes both objects back as JSON and flushes
 * PlayerPrefs. Time-gated features compare day numbers derived from DateTime ticks, and payment
 * callbacks map a store sku to a configured payment.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class GameSetting {
	/// <summary>
	/// Backing field for GetInstance(), created lazily on first call; refreshGameSetting() replaces
	/// it with a freshly loaded instance.
	/// </summary>
	private static GameSetting mGameSetting;
	
	public bool isJalrano=false;
	
	public enum BANK_SOURCE { TOPBAR, MAP, BOTTOMPANEL, LUCKOFMONEY};
	public BANK_SOURCE bankSource;
	
	
	public bool isInstallFreedom = false;
	
	public WeaponConfiguration weaponConfiguration;
	public PlayerConfiguration playerConfiguration;
	public UserPack userPack;
	
	public StaticMissionContent staticMissionContent;
	
	/// <summary>
	/// One UserWeapon per distinct id in WeaponTableData, in the order each id first appears;
	/// weaponWithName and weaponWithId return the first match.
	/// </summary>
	public UserWeapon[] weapons;
	
	public WordManager wordManager;
	public DailyTaskController dailyTaskController;
	
	/// <summary>
	/// Only the mainWeapon setter checks this flag before writing slot ids and saving; the
	/// secondWeapon setter always writes and saves.
	/// </summary>
	public bool IsSaveGun=true;
	
	private UserWeapon _mainWeapon;
	private UserWeapon _secondWeapon;
	
	public UserWeapon oldMainWeapon{get;set;}
	
	/// <summary>
	/// Choosing the current second weapon swaps the two. With main A and second B, setting B gives
	/// main B, second A, leftWeapon B's id and rightWeapon A's id. Setting a weapon that is neither
	/// just replaces main, and setting the current main changes nothing before the ids are written.
	/// </summary>
	public UserWeapon mainWeapon
	{
		get{return _mainWeapon;}
		set
		{
			if(value!=_mainWeapon && value!=_secondWeapon)
			{
				_mainWeapon=value;
			}
			if(value==_secondWeapon)
			{
				_secondWeapon=_mainWeapon;
				_mainWeapon=value;
			}
			if(IsSaveGun)
			{
				if(_mainWeapon!=null)
				{
					playerConfiguration.leftWeapon.itemId=_mainWeapon.id;
				}
				if(_secondWeapon!=null)
				{
					playerConfiguration.rightWeapon.itemId=_secondWeapon.id;
				}
				save();
			}
		}
	}
	
	/// <summary>
	/// Mirror of mainWeapon. Choosing the current main weapon swaps the two, so one weapon never
	/// sits in both slots. Unlike mainWeapon, it writes both slot ids and calls save() whether or
	/// not IsSaveGun is set.
	/// </summary>
	public UserWeapon secondWeapon
	{
		get{return _secondWeapon;}
		set
		{
			if(value!=_mainWeapon && value!=_secondWeapon)
			{
				_secondWeapon=value;
			}
			if(value==_mainWeapon)
			{
				_mainWeapon=_secondWeapon;
				_secondWeapon=value;
			}
			if(_mainWeapon!=null)
			{
				playerConfiguration.leftWeapon.itemId=_mainWeapon.id;
			}
			if(_secondWeapon!=null)
			{
				playerConfiguration.rightWeapon.itemId=_secondWeapon.id;
			}
			save();
		}
	}
	
	public string[] tips;
	
	
	/// <summary>
	/// The constructor sets this and notShowFirstPurchaseBonusThisSession to true after these
	/// initializers run, so every new instance starts with both true.
	/// </summary>
	public bool notShowAdThisSession=false;

	public int completeMissionThisSession = 0;
	public int lastVungleEndMissionCountThisSession = 0;
	public bool notShowFirstPurchaseBonusThisSession = false;
	public bool hasShowedRateThisSession=false;
	public int failTimes=0;
	
	public long firstOpenDate;
	
 	/// <summary>
 	/// PlayerPrefs.GetInt returns 0 for a missing key, so this reads false until it is first set.
 	/// The setter does not call PlayerPrefs.Save; the value is flushed at the next save().
 	/// </summary>
 	public bool isNotification
	{
		get
		{
			return PlayerPrefs.GetInt("isNotification")==1;
		}
        set
        {
			PlayerPrefs.SetInt("isNotification",value?1:0);
		}
	}
	
	/// <summary>
	/// PlayerPrefs keys under which save() stores the JSON of playerConfiguration and userPack.
	/// </summary>
	private const string PlayerConfigurationKey="PlayerConfigurationKey";
	private const string UserPackKey="UserPackKey";
	
	public const int TryMissionIndex=10;
	
	/// <summary>
	/// Number of completed missions checkSpecialOffTime requires before it starts a special-offer
	/// window.
	/// </summary>
	public const int specialOffShowedAfterMissionCount=10;
	public long specialOffDuration;
	public bool needPopupSpecialOff=false;
	/// <summary>
	/// Order matters here: pack and player config must exist before the tutorial resets, the
	/// missions and weapons need the config, checkTime needs dailyTaskController, and setNewVersion
	/// runs last so the migrations see the stored versionCode.
	/// </summary>
	private GameSetting()
	{
		
		// PlayerPrefs.GetString returns an empty string for a missing key, so a first launch or an
		// unparsable value both stamp the current tick count and store it.
		string firstOpenDateString= PlayerPrefs.GetString("firstOpenDate");
		bool isNeedSetFirstOpenDate=true;
		if(firstOpenDateString!=null&&firstOpenDateString.Length>0)
		{
			isNeedSetFirstOpenDate=false;
			try{
				firstOpenDate= long.Parse(firstOpenDateString);
			}
			catch(System.Exception)
			{
				isNeedSetFirstOpenDate=true;
			}
		}
		if(isNeedSetFirstOpenDate)
		{
			firstOpenDate=System.DateTime.Now.ToLocalTime().Ticks;
			PlayerPrefs.SetString("firstOpenDate",firstOpenDate.ToString());
		}
		Debug.Log("firstOpenDate:" + firstOpenDate);
		
		isInstallFreedom = false;
		hasShowedRateThisSession=false;
		vungleShowedState=0;
		completeMissionThisSession = 0;
		notShowAdThisSession = true;
		notShowFirstPurchaseBonusThisSession = true;
		
		string userPackString;
		// A stored pack wins; otherwise the bundled "pack" text is parsed, and it only reaches
		// PlayerPrefs at the next save().
		if(PlayerPrefs.HasKey(UserPackKey))
		{
			userPackString= PlayerPrefs.GetString(UserPackKey);
			Debug.Log("Read UserPackString from PlayerPrefs:"+userPackString);
		}else{
			TextAsset UserPackFile=Resources.Load("pack",typeof(TextAsset))as TextAsset;
			if(UserPackFile==null)
			{
				Debug.LogError("pack not exists");
			}
			userPackString= UserPackFile.text;
			Debug.Log("Read userPackString from file:" + userPackString);
		}
		
		
		
		
		// If the pack JSON fails to parse, the bundled pack is read instead, as the player
		// configuration fallback below also does.
		try{
			LitJson.JsonReader userPackReader=new LitJson.JsonReader(userPackString);
			userPackReader.SkipNonMembers=true;
			userPack=LitJson.JsonMapper.ToObject<UserPack>(userPackReader);
		}catch(System.Exception e)
		{
			Debug.LogError("Pack error:"+e);
			LitJson.JsonReader userPackReader=new LitJson.JsonReader((Resources.Load("pack",typeof(TextAsset))as TextAsset).text);
			userPackReader.SkipNonMembers=true;
			userPack=LitJson.JsonMapper.ToObject<UserPack>(userPackReader);
		}
		Debug.Log("userPack:" + userPack.pack.Length);
		
		string playerConfigurationString;
		// Unlike the pack, a default player configuration read from the bundled "player" file is
		// written to PlayerPrefs right away.
		if(PlayerPrefs.HasKey(PlayerConfigurationKey))
		{
			playerConfigurationString= PlayerPrefs.GetString(PlayerConfigurationKey);
			Debug.Log("Read PlayerConfigurationKey from PlayerPrefs:"+playerConfigurationString);
		}else{
			TextAsset PlayerConfigurationFile=Resources.Load("player",typeof(TextAsset))as TextAsset;
			if(PlayerConfigurationFile==null)
			{
				Debug.LogError("player configuration not exists");
			}
			playerConfigurationString= PlayerConfigurationFile.text;
			Debug.Log("Read playerConfigurationString from file:" + playerConfigurationString);
			PlayerPrefs.SetString(PlayerConfigurationKey,playerConfigurationString);
		}
		
		try{
			LitJson.JsonReader playerConfigurationReader=new LitJson.JsonReader(playerConfigurationString);
			playerConfigurationReader.SkipNonMembers=true;
			playerConfiguration=LitJson.JsonMapper.ToObject<PlayerConfiguration>(playerConfigurationReader);
		}catch(System.Exception e)
		{
			Debug.LogError(e);
			TextAsset PlayerConfigurationFile=Resources.Load("player",typeof(TextAsset))as TextAsset;
			if(PlayerConfigurationFile==null)
			{
				Debug.LogError("player configuration not exists");
			}
			playerConfigurationString= PlayerConfigurationFile.text;
			PlayerPrefs.SetString(PlayerConfigurationKey,playerConfigurationString);
			LitJson.JsonReader playerConfigurationReader=new LitJson.JsonReader(playerConfigurationString);
			playerConfigurationReader.SkipNonMembers=true;
			playerConfiguration=LitJson.JsonMapper.ToObject<PlayerConfiguration>(playerConfigurationReader);
			
			
			// When the stored player configuration fails to parse, the pack is also rebuilt from
			// the bundled "pack" file, discarding whatever userPack held.
			PlayerConfigurationFile=Resources.Load("pack",typeof(TextAsset))as TextAsset;
			if(PlayerConfigurationFile==null)
			{
				Debug.LogError("pack not exists");
			}
			userPackString= PlayerConfigurationFile.text;
			LitJson.JsonReader userPackReader=new LitJson.JsonReader(userPackString);
			userPackReader.SkipNonMembers=true;
			userPack=LitJson.JsonMapper.ToObject<UserPack>(userPackReader);
		}
		
		// Tutorial states 0–14 restart at 1 with a full reset(), 16–28 fall back to 15 with
		// reset15(), and 30–47 fall back to 29 with reset28(). States 15, 29, 48 and above, and
		// negatives are kept as loaded.
		if (playerConfiguration.tutorialsState>=0&& playerConfiguration.tutorialsState<15) {
			playerConfiguration.tutorialsState=1;
			reset();
		}
		
		if(playerConfiguration.tutorialsState>15 && playerConfiguration.tutorialsState<29)
		{
			playerConfiguration.tutorialsState=15;
			reset15();
		}

		if(playerConfiguration.tutorialsState>29 && playerConfiguration.tutorialsState<48)
		{
			playerConfiguration.tutorialsState=29;
			reset28();
		}

		
		// The mission content receives this instance, and its mission count sets the length of a
		// missing missionPrecess array.
		staticMissionContent=new StaticMissionContent(this);
		
		if(playerConfiguration.missionPrecess==null)
		{
			playerConfiguration.missionPrecess=new bool[staticMissionContent.missions.Length];
		}
		
		// Weapons are built from WeaponTableData rows, while weaponConfiguration itself comes from
		// the "weapon" JSON resource.
		WeaponTableData weaponTable=new WeaponTableData();
		
		TextAsset WeaponConfigurationFile=Resources.Load("weapon",typeof(TextAsset))as TextAsset;
		if(WeaponConfigurationFile==null)
		{
			Debug.LogError("player configuration not exists");
		}
		Debug.Log("weapon:" + WeaponConfigurationFile.text);
		LitJson.JsonReader weaponReader=new LitJson.JsonReader(WeaponConfigurationFile.text);
		weaponReader.SkipNonMembers=true;
		weaponConfiguration=LitJson.JsonMapper.ToObject<WeaponConfiguration>(weaponReader);
		
		List<string> ids=new List<string>();
		// Collects the distinct weapon ids in first-seen order, so each id yields exactly one
		// UserWeapon.
		for (int i = 0; i < weaponTable.rows.Length; i++) {
			WeaponTableData.WeaponTableDataRow row=weaponTable.rows[i];
			if(!ids.Contains(row.id))
			{
				ids.Add(row.id);
			}
		}
		weapons=new UserWeapon[ids.Count];
		for (int i = 0; i < ids.Count; i++) {
			string weaponId=ids[i];
			WeaponConfiguration.Weapon weapon=new WeaponConfiguration.Weapon();
			List<WeaponTableData.WeaponTableDataRow> tableWeapons=new List<WeaponTableData.WeaponTableDataRow>();
			for (int j = 0; j < weaponTable.rows.Length; j++) {
				if(weaponTable.rows[j].id==weaponId)
				{
					tableWeapons.Add(weaponTable.rows[j]);
				}
			}
			// Shared fields such as name, price and feature come from the first row of that id;
			// only per-level stats differ between rows.
			weapon.id=tableWeapons[0].id;
			weapon.name=tableWeapons[0].name;
			weapon.showName=tableWeapons[0].showName;
			weapon.description=tableWeapons[0].description;
			weapon.pricePerClip=tableWeapons[0].pricePerClip;
			weapon.buyClipCount=tableWeapons[0].buyClipCount;
			weapon.feature=tableWeapons[0].feature;
			
			// The property array has one slot per row of this id, and each row is stored at its
			// level index. For three rows with levels 0, 1 and 2 the array has length 3; a level
			// outside 0..count-1 throws IndexOutOfRangeException.
			weapon.property=new WeaponConfiguration.WeaponProperty[tableWeapons.Count];
			for (int j = 0; j < tableWeapons.Count; j++) {
				WeaponTableData.WeaponTableDataRow row=tableWeapons[j];
				WeaponConfiguration.WeaponProperty property=new WeaponConfiguration.WeaponProperty();
				property.acc=row.acc;
				property.ammo=row.ammo;
				property.cash=row.cash;
				property.damage=row.damage;
				property.fireRate=row.fireRate;
				property.gold=row.gold;
				property.reloadRate=row.reloadRate;
				property.unlockCash=row.unlockCash;
				property.unlockGold=row.unlockGold;
				property.unlockLevel=row.unlockLevel;
				property.Rdamage=row.Rdamage;
				property.RfireRate=row.RfireRate;
				property.RreloadRate=row.RreloadRate;
				property.Rammo=row.Rammo;
				property.Racc=row.Racc;
				weapon.property[row.level]=property;
			}
			weapons[i]=new UserWeapon(weapon,this);
		}
		
		// Going through the setters restores the equipped pair from the saved slot ids; each
		// setter also writes the ids back and calls save(), so loading itself persists the
		// configuration.
		string mainWeaponId=playerConfiguration.leftWeapon.itemId; 
		string secondWeaponId=playerConfiguration.rightWeapon.itemId;
		foreach(UserWeapon w in weapons)
		{
			if(w.id==mainWeaponId)
			{
				mainWeapon=w;
			}
			if(w.id==secondWeaponId)
			{
				secondWeapon=w;
			}
		}
		
		TextAsset tipsFile=Resources.Load("tips",typeof(TextAsset))as TextAsset;
		if(tipsFile==null)
		{
			Debug.LogError("tips configuration not exists");
		}
		// Lines are split on '\n', and a trailing empty piece is dropped. For "a\nb\n" the split
		// gives ["a","b",""] and tips becomes ["a","b"].
		string[] tipsLines=tipsFile.text.Split(new char[]{'\n'});
		
		if(tipsLines[tipsLines.Length-1].Length<=0)
		{
			tips=new string[tipsLines.Length-1];
			for (int i = 0; i < tips.Length; i++) {
				tips[i]=tipsLines[i];
			}
		}else{
			tips=new string[tipsLines.Length];
			for (int i = 0; i < tips.Length; i++) {
				tips[i]=tipsLines[i];
			}
		}

		Debug.Log("tips:" + tips.Length);
		
		wordManager=new WordManager();
		dailyTaskController=new DailyTaskController(this);
		// Exactly eight recommended items are expected, and each index is bound to a fixed item
		// from the configuration; any other count only logs an error and leaves the items unset.
		if(weaponConfiguration.failRecommendItems.Length==8)
		{
			weaponConfiguration.failRecommendItems[0].item=weaponConfiguration.headLargen;
			weaponConfiguration.failRecommendItems[1].item=weaponConfiguration.timeFreeze;
			weaponConfiguration.failRecommendItems[2].item=weaponConfiguration.zombieAttractTarget;
			weaponConfiguration.failRecommendItems[3].item=weaponConfiguration.burnGrenade;
			
			weaponConfiguration.failRecommendItems[4].item=weaponConfiguration.goldenClip;
			weaponConfiguration.failRecommendItems[5].item=weaponConfiguration.goldenBullet;
			weaponConfiguration.failRecommendItems[6].item=weaponConfiguration.bulletProofs[2];
			weaponConfiguration.failRecommendItems[7].item=weaponConfiguration.gloves[2];
		}else{
			Debug.LogError("FailRecommendItem num not 8:"+weaponConfiguration.failRecommendItems.Length);
		}
		
		// checkTime calls dailyTaskController.checkTime(), so it must run after the controller is
		// created above.
		checkTime();
		// Migration for older saves that have at least two completed missions. Flags 0 and 1 stay
		// put, every later flag moves up by five, and the five new slots 2–6 are marked done. An
		// old flag at index 3 lands at 8, and flags whose shifted index would pass the new length
		// are dropped.
		if(playerConfiguration.versionCode<5&&playerConfiguration.completeMissionsCount>=2)
		{
			bool[] newMissionPrecess=new bool[staticMissionContent.missions.Length];
			for (int i = 0; i < playerConfiguration.missionPrecess.Length; i++) {
				if(i<2)
				{newMissionPrecess[i]=playerConfiguration.missionPrecess[i];}
				else if(i+5<newMissionPrecess.Length)
				{newMissionPrecess[i+5]=playerConfiguration.missionPrecess[i];}
			}
			for (int i = 2; i < 2+5; i++) {
				newMissionPrecess[i]=true;
			}
			playerConfiguration.missionPrecess=newMissionPrecess;
		}
		
		// Together with the checks below, any stored versionCode under 6 clears the spinner list,
		// and any under 14 clears missionInfoList, so each cached list is rebuilt elsewhere.
		if(playerConfiguration.versionCode<6)
		{
			Debug.Log("playerConfiguration.versionCode<6");
			playerConfiguration.spinnerItemList=null;
		}
		
		if(playerConfiguration.versionCode<8)
		{
			Debug.Log("playerConfiguration.versionCode<8");
			playerConfiguration.missionInfoList=null;
		}
		if(playerConfiguration.versionCode<9)
		{
			Debug.Log("playerConfiguration.versionCode<9");
			playerConfiguration.missionInfoList=null;
		}
		if(playerConfiguration.versionCode<14)
		{
			Debug.Log("playerConfiguration.versionCode<14");
			playerConfiguration.missionInfoList=null;
		}
		// Raises the in-memory versionCode to the bundled one after the migrations; it reaches
		// PlayerPrefs at the next save().
		setNewVersion();
	}
	
	public int vungleShowedState;
	
	LevelupAwardConfiguration _levelupAwardConfiguration;
	/// <summary>
	/// Created on first read and then reused for the life of this instance.
	/// </summary>
	public LevelupAwardConfiguration levelupAwardConfiguration
	{
		get{
			if(_levelupAwardConfiguration==null)
			{
				_levelupAwardConfiguration=new LevelupAwardConfiguration();
			}
			return _levelupAwardConfiguration;
		}
	}
	
	/// <summary>
	/// True only once tutorialsState passes 48 (15+15+15+3); a state of exactly 48 is not over.
	/// </summary>
	public bool isTutorialsOver
	{
		get{
			return playerConfiguration.tutorialsState>(15+15+15+3);
		}
	}
	
	
	/// <summary>
	/// Always false, so OnPaySuccess applies a multiplier of 1.0 and never adds cutOffRate.
	/// </summary>
	public bool isCutOff
	{
		get{
			return false;
		}
	}
	
	/// <summary>
	/// Parses the bundled "player" file only to copy its versionCode; every other stored field is
	/// left untouched.
	/// </summary>
	private void setNewVersion()
	{
		TextAsset playerConfigurationFile=Resources.Load("player",typeof(TextAsset))as TextAsset;
		if(playerConfigurationFile==null)
		{
			Debug.LogError("player configuration not exists");
		}
		LitJson.JsonReader playerConfigurationReader=new LitJson.JsonReader(playerConfigurationFile.text);
		playerConfigurationReader.SkipNonMembers=true;
		
		PlayerConfiguration pc=LitJson.JsonMapper.ToObject<PlayerConfiguration>(playerConfigurationReader);
		playerConfiguration.versionCode=pc.versionCode;
	}
	
	/// <summary>
	/// Lazily creates the shared instance. Construction loads and may save data, so the first call
	/// does all the loading above.
	/// </summary>
	public static GameSetting GetInstance()
	{
		if(mGameSetting==null)
			mGameSetting=new GameSetting();
		return mGameSetting;
	}
	
	/// <summary>
	/// Each object is written only if non-null, and PlayerPrefs.Save() then flushes all pending
	/// keys, including ones set elsewhere without a save.
	/// </summary>
	public void save()
	{
		if(userPack!=null)
		{
			string userPackString=LitJson.JsonMapper.ToJson(userPack);
			PlayerPrefs.SetString(UserPackKey,userPackString);
			Debug.Log("userPackString:" + userPackString);
		}
		if(playerConfiguration!=null)
		{
			string playerConfigurationString=LitJson.JsonMapper.ToJson(playerConfiguration);
			PlayerPrefs.SetString(PlayerConfigurationKey,playerConfigurationString);
			Debug.Log("playerConfigurationString:" + playerConfigurationString);
			
			Debug.Log("SAVE IN KEY:" + PlayerPrefs.GetString(PlayerConfigurationKey));
		}
		PlayerPrefs.Save();
	}
	
	public void reset()
	{
		Debug.LogError("RESET");
		// Clears every PlayerPrefs key, including firstOpenDate and isNotification, before the
		// bundled player and pack JSON are written back and parsed as the current state.
		PlayerPrefs.DeleteAll();
		TextAsset PlayerConfigurationFile=Resources.Load("player",typeof(TextAsset))as TextAsset;
		if(PlayerConfigurationFile==null)
		{
			Debug.LogError("weapon configuration not exists");
		}
		string playerConfigurationString=PlayerConfigurationFile.text;
		PlayerPrefs.SetString(PlayerConfigurationKey,playerConfigurationString);
		LitJson.JsonReader playerConfigurationReader=new LitJson.JsonReader(playerConfigurationString);
		playerConfigurationReader.SkipNonMembers=true;
		
		playerConfiguration=LitJson.JsonMapper.ToObject<PlayerConfiguration>(playerConfigurationReader);
		
		TextAsset UserPackFile=Resources.Load("pack",typeof(TextAsset))as TextAsset;
		if(UserPackFile==null)
		{
			Debug.LogError("pack not exists");
		}
		string userPackString=UserPackFile.text;
		PlayerPrefs.SetString(UserPackKey,userPackString);
		LitJson.JsonReader userPackReader=new LitJson.JsonReader(userPackString);
		userPackReader.SkipNonMembers=true;
		
		userPack=LitJson.JsonMapper.ToObject<UserPack>(userPackReader);
	}
	
	/// <summary>
	/// Puts the player at tutorial state 15 with the weapon id "20001", no grenade, an empty first
	/// item slot, 400 cash, 80 gold and the first two missions open. It copies versionCode from the
	/// bundled player file and replaces the pack with the "pack15" resource.
	/// </summary>
	public void reset15()
	{
		string Id="20001";
		playerConfiguration.leftWeapon.itemId=Id;
		playerConfiguration.grenade.itemId=string.Empty;
		playerConfiguration.itemSlots[0].itemId=string.Empty;
		playerConfiguration.cash=400;
		playerConfiguration.gold=80;
		playerConfiguration.tutorialsState=15;
		
		playerConfiguration.missionPrecess[0]=false;
		playerConfiguration.missionPrecess[1]=false;
		
		TextAsset PlayerConfigurationFile=Resources.Load("player",typeof(TextAsset))as TextAsset;
		if(PlayerConfigurationFile==null)
		{
			Debug.LogError("weapon configuration not exists");
		}
		LitJson.JsonReader playerConfigurationReader=new LitJson.JsonReader(PlayerConfigurationFile.text);
		playerConfigurationReader.SkipNonMembers=true;
		PlayerConfiguration pc=LitJson.JsonMapper.ToObject<PlayerConfiguration>(playerConfigurationReader);
		playerConfiguration.versionCode=pc.versionCode;
		
		TextAsset UserPackFile=Resources.Load("pack15",typeof(TextAsset))as TextAsset;
		if(UserPackFile==null)
		{
			Debug.LogError("pack not exists");
		}
		string userPackString=UserPackFile.text;
		PlayerPrefs.SetString(UserPackKey,userPackString);
		LitJson.JsonReader userPackReader=new LitJson.JsonReader(userPackString);
		userPackReader.SkipNonMembers=true;
		
		userPack=LitJson.JsonMapper.ToObject<UserPack>(userPackReader);
	}

	/// <summary>
	/// Same as reset15 but for state 29: 3464 cash, mission 0 marked done, mission 1 open, and the
	/// pack taken from the "pack28" resource.
	/// </summary>
	public void reset28()
	{
		string Id="20001";
		playerConfiguration.leftWeapon.itemId=Id;
		playerConfiguration.grenade.itemId=string.Empty;
		playerConfiguration.itemSlots[0].itemId=string.Empty;
		playerConfiguration.cash=3464;
		playerConfiguration.gold=80;
		playerConfiguration.tutorialsState=29;
		
		playerConfiguration.missionPrecess[0]=true;
		playerConfiguration.missionPrecess[1]=false;
		
		TextAsset PlayerConfigurationFile=Resources.Load("player",typeof(TextAsset))as TextAsset;
		if(PlayerConfigurationFile==null)
		{
			Debug.LogError("weapon configuration not exists");
		}
		LitJson.JsonReader playerConfigurationReader=new LitJson.JsonReader(PlayerConfigurationFile.text);
		playerConfigurationReader.SkipNonMembers=true;
		PlayerConfiguration pc=LitJson.JsonMapper.ToObject<PlayerConfiguration>(playerConfigurationReader);
		playerConfiguration.versionCode=pc.versionCode;
		
		TextAsset UserPackFile=Resources.Load("pack28",typeof(TextAsset))as TextAsset;
		if(UserPackFile==null)
		{
			Debug.LogError("pack not exists");
		}
		string userPackString=UserPackFile.text;
		PlayerPrefs.SetString(UserPackKey,userPackString);
		LitJson.JsonReader userPackReader=new LitJson.JsonReader(userPackString);
		userPackReader.SkipNonMembers=true;
		
		userPack=LitJson.JsonMapper.ToObject<UserPack>(userPackReader);
	}
	
	/// <summary>
	/// Rebuilds the shared instance from stored data. Callers holding a reference to the old object
	/// keep seeing its old state.
	/// </summary>
	public void refreshGameSetting()
	{
		mGameSetting=new GameSetting();
	}
	
	/// <summary>
	/// Returns the first pack entry with this id, or null when none matches.
	/// </summary>
	public UserPack.PackItem GetPackItem(string id)
	{
		foreach(UserPack.PackItem packItem in userPack.pack)
		{
			if(packItem.id==id)
			{
				return packItem;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Copies the array, appends and rebuilds it, then saves. It does not merge with an existing
	/// entry of the same id, so callers look up the id first.
	/// </summary>
	public void addPackItem(UserPack.PackItem item)
	{
		ArrayList packItems=new ArrayList(userPack.pack);
		packItems.Add(item);
		userPack.pack=(UserPack.PackItem[])packItems.ToArray(typeof(UserPack.PackItem));
		Debug.Log("addPackItem:"+userPack.pack.Length+" item:"+item.id);
		save();
	}
	
	/// <summary>
	/// Count of the first entry with this id, or 0 when the item is not in the pack.
	/// </summary>
	public int getPackItemNum(string id)
	{
		foreach(UserPack.PackItem packItem in userPack.pack)
		{
			if(packItem.id==id)
			{
				return packItem.num;
			}
		}
		return 0;
	}
	
	public UserWeapon weaponWithName(string name)
	{
		foreach(UserWeapon w in weapons)
		{
			if(w.name==name)return w;
		}
		return null;
	}
	
	public UserWeapon weaponWithId(string id)
	{
		foreach(UserWeapon w in weapons)
		{
			if(w.id==id)return w;
		}
		return null;
	}
	
	/// <summary>
	/// Charges item.resource when the player can afford it and appends a new pack entry built as
	/// (item.id, 1, 0); it returns false and changes nothing otherwise.
	/// </summary>
	public bool buyCharacter(WeaponConfiguration.ShopItem item)
	{
		if(playerConfiguration.resource>=item.resource)
		{
			playerConfiguration.resource=playerConfiguration.resource-item.resource;
			addPackItem(new UserPack.PackItem(item.id,1,0));
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Overwrites the slot that matches the item's runtime type; an item of none of the four types
	/// changes nothing but still saves.
	/// </summary>
	public void equipCharacter(WeaponConfiguration.ShopItem item)
	{
		if(item is WeaponConfiguration.BulletProof)
		{playerConfiguration.bulletProof.itemId=item.id;}
		if(item is WeaponConfiguration.Glove)
		{playerConfiguration.glove.itemId=item.id;}
		if(item is WeaponConfiguration.GoldenClip)
		{playerConfiguration.goldenClip.itemId=item.id;}
		if(item is WeaponConfiguration.GoldenBullet)
		{playerConfiguration.goldenBullet.itemId=item.id;}
		save();
	}
	
	/// <summary>
	/// Like equipCharacter, but fills a slot only when it is null or empty, so an already equipped
	/// item is never replaced.
	/// </summary>
	public void tryEquipCharacter(WeaponConfiguration.ShopItem item)
	{
		if(item is WeaponConfiguration.BulletProof)
		{
			if(playerConfiguration.bulletProof.itemId==null||playerConfiguration.bulletProof.itemId.Length<=0)
			playerConfiguration.bulletProof.itemId=item.id;
		}
		if(item is WeaponConfiguration.Glove)
		{
			if(playerConfiguration.glove.itemId==null||playerConfiguration.glove.itemId.Length<=0)
			playerConfiguration.glove.itemId=item.id;
		}
		if(item is WeaponConfiguration.GoldenClip)
		{
			if(playerConfiguration.goldenClip.itemId==null||playerConfiguration.goldenClip.itemId.Length<=0)
			playerConfiguration.goldenClip.itemId=item.id;
		}
		if(item is WeaponConfiguration.GoldenBullet)
		{
			if(playerConfiguration.goldenBullet.itemId==null||playerConfiguration.goldenBullet.itemId.Length<=0)
			playerConfiguration.goldenBullet.itemId=item.id;
		}
		save();
	}
	
	
	
	/// <summary>
	/// The total cost is item.resource * num. A missing entry is first appended with num 0, and the
	/// same object is then incremented, so buying 3 of a new item stores num 3. The first save
	/// inside addPackItem writes 0, and the save after the increment writes 3.
	/// </summary>
	public bool buyItems(WeaponConfiguration.ShopItem item,int num)
	{
		if(playerConfiguration.resource>=item.resource*num)
		{
			playerConfiguration.resource-=item.resource*num;
			UserPack.PackItem pi=GetPackItem (item.id);
			if(pi==null)
			{
				pi=new UserPack.PackItem();
				pi.id=item.id;
				pi.num=0;
				pi.level=0;
				addPackItem(pi);
			}
			pi.num+=num;
			save();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Same pack update as buyItems but with no cost check or charge.
	/// </summary>
	public void rewardItems(WeaponConfiguration.ShopItem item,int num)
	{
			
			
			UserPack.PackItem pi=GetPackItem (item.id);
			if(pi==null)
			{
				pi=new UserPack.PackItem();
				pi.id=item.id;
				pi.num=0;
				pi.level=0;
				addPackItem(pi);
			}
			pi.num+=num;
			
			save();
		
	}
	
	/// <summary>
	/// Marks the slot unlocked (unlockState 1) after charging its price. Unlocking the right weapon
	/// slot also sets shouldShowSwitchBtnHelper.
	/// </summary>
	public bool unlockSlot(PlayerConfiguration.EquipSlot slot)
	{
		if(playerConfiguration.resource>=slot.resource)
		{
			playerConfiguration.resource-=slot.resource;
			slot.unlockState=1;
			if(slot==playerConfiguration.rightWeapon)
			{
				playerConfiguration.shouldShowSwitchBtnHelper=true;
			}
		
			save();
			return true;
		}
		return false;
	}
	
	public void unlockSlotFree(PlayerConfiguration.EquipSlot slot)
	{
		slot.unlockState=1;
		if(slot==playerConfiguration.rightWeapon)
		{
			playerConfiguration.shouldShowSwitchBtnHelper=true;
		}
		
		save();
	}
	

	
	/// <summary>
	/// Keeps each item in at most one slot. With slots [A,B,-], equipItem(B,0) clears B from slot
	/// 1, puts B in slot 0 and then clears any other A, giving [B,-,-]. An empty item id skips the
	/// first clearing loop and so just empties the slot; an index past the array is ignored.
	/// </summary>
	public void equipItem(WeaponConfiguration.ShopItem item,int index)
	{
		if(index<playerConfiguration.itemSlots.Length)
		{
			string oldId=playerConfiguration.itemSlots[index].itemId;
			if(oldId==item.id)
			{
				return;
			}
			
			if(item.id.Length>0)
			{
				for (int i = 0; i < playerConfiguration.itemSlots.Length; i++) {
					if(playerConfiguration.itemSlots[i].itemId==item.id)
					{
						playerConfiguration.itemSlots[i].itemId=string.Empty;
					}
				}
			}
			
			playerConfiguration.itemSlots[index].itemId=item.id;
			
			if(oldId!=null&&oldId.Length>0)
			{
				for (int i = 0; i < playerConfiguration.itemSlots.Length; i++) {
					if(playerConfiguration.itemSlots[i].itemId==oldId)
					{
						playerConfiguration.itemSlots[i].itemId=string.Empty;
					}
				}
			}

			save();
		}
	}
	
	/// <summary>
	/// Only sets the grenade slot id; nothing is saved here.
	/// </summary>
	public void equipGrenade(WeaponConfiguration.ShopItem item)
	{
		playerConfiguration.grenade.itemId=item.id;
	}
	
	/// <summary>
	/// Linear search by id; null when no configured entry matches. gloveWithId works the same way.
	/// </summary>
	public WeaponConfiguration.BulletProof bulletProofWithId(string id)
	{
		foreach(WeaponConfiguration.BulletProof c in weaponConfiguration.bulletProofs)
		{if(c.id==id)return c;}
		return null;
	}
	
	public WeaponConfiguration.Glove gloveWithId(string id)
	{
		foreach(WeaponConfiguration.Glove c in weaponConfiguration.gloves)
		{if(c.id==id)return c;}
		return null;
	}
	
	/// <summary>
	/// Checks the seven consumables in this order and returns the first whose id matches; any other
	/// id, such as a glove or bullet proof, returns null.
	/// </summary>
	public WeaponConfiguration.ShopItem GetItemWithId(string id)
	{
		if(id == weaponConfiguration.normalGrenade.id)
		{
			return weaponConfiguration.normalGrenade;
		}
		else if(id == weaponConfiguration.highGrenade.id)
		{
			return weaponConfiguration.highGrenade;
		}
		else if(id == weaponConfiguration.burnGrenade.id)
		{
			return weaponConfiguration.burnGrenade;
		}
		else if(id == weaponConfiguration.healthRecover.id)
		{
			return weaponConfiguration.healthRecover;
		}
		else if(id == weaponConfiguration.headLargen.id)
		{
			return weaponConfiguration.headLargen;
		}
		else if(id == weaponConfiguration.timeFreeze.id)
		{
			return weaponConfiguration.timeFreeze;
		}
		else if(id == weaponConfiguration.zombieAttractTarget.id)
		{
			return weaponConfiguration.zombieAttractTarget;
		}
		return null;
	}
	
	/// <summary>
	/// Finds the mission by reference. A first completion sets its flag; a repeat completion
	/// increments additionCompleteMissionCount instead.
	/// </summary>
	public void completeMission(StaticMissionContent.Mission mission)
	{
		for (int i = 0; i < staticMissionContent.missions.Length; i++) {
			if(staticMissionContent.missions[i]==mission)
			{
			
				if(playerConfiguration.missionPrecess==null)
				{
					
					playerConfiguration.missionPrecess=new bool[staticMissionContent.missions.Length];
				}
				if(!playerConfiguration.missionPrecess[i])
				{
					playerConfiguration.missionPrecess[i]=true;
				}else{
					playerConfiguration.additionCompleteMissionCount++;
				}
				
				// The mission-info list is read and written through GetInstance(), which is this
				// same object only when called on the shared instance. Entries whose index equals
				// the completed mission are removed.
				if(GameSetting.GetInstance().playerConfiguration.missionInfoList==null)
				{
					GameSetting.GetInstance().playerConfiguration.missionInfoList=new PlayerConfiguration.MissionInfo[0];
				}
				List<PlayerConfiguration.MissionInfo> list=new List<PlayerConfiguration.MissionInfo>(GameSetting.GetInstance().playerConfiguration.missionInfoList);
				for (int j = 0; j < GameSetting.GetInstance().playerConfiguration.missionInfoList.Length; j++) {
					PlayerConfiguration.MissionInfo info=GameSetting.GetInstance().playerConfiguration.missionInfoList[j];
					if(info.index==i)
					{
						list.Remove(info);
					}
				}
				GameSetting.GetInstance().playerConfiguration.missionInfoList=list.ToArray();
			}
		}
		// These run even when the mission was not found in the list.
		completeMissionThisSession++;
		GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.COMPLETEMISSION);
		save();
	}
	
	public bool hasNewWeapon()
	{
		if(playerConfiguration.newWeapons!=null&&playerConfiguration.newWeapons.Length>0)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True when the weapon's id appears anywhere in newWeapons; a null list means no weapon is
	/// new.
	/// </summary>
	public bool isNewWeapon(UserWeapon weapon)
	{
		if(playerConfiguration.newWeapons==null)
		{
			return false;
		}
		for (int i = 0; i < playerConfiguration.newWeapons.Length; i++) {
			if(weapon.id==playerConfiguration.newWeapons[i])
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Collects weapons whose unlockLevel lies in (oldLevel, newLevel], that are not already marked
	/// new and are not owned in the pack. With old 3 and new 5, unlock levels 4 and 5 qualify and 3
	/// does not. Their ids are appended to newWeapons, the result is saved, and only the first
	/// newly found weapon is returned.
	/// </summary>
	public UserWeapon checkNewWeapon(int oldLevel,int newLevel)
	{
		if(newLevel<=oldLevel)
		{return null;}
		
		List<UserWeapon> newWeaponList=new List<UserWeapon>();
		foreach(UserWeapon weapon in weapons)
		{
			if(weapon.unlockLevel>oldLevel&&weapon.unlockLevel<=newLevel&&!isNewWeapon(weapon)&&GameSetting.GetInstance().getPackItemNum(weapon.id)<=0)
			{
				newWeaponList.Add(weapon);
			}
		}
		if(newWeaponList.Count>0)
		{
			int count=0;
			if(playerConfiguration.newWeapons!=null)
			count=playerConfiguration.newWeapons.Length;
			string[] newWeaponNames=new string[count+newWeaponList.Count];
			
			int index=0;
			if(playerConfiguration.newWeapons!=null)
			{
				playerConfiguration.newWeapons.CopyTo(newWeaponNames,0);
				index=playerConfiguration.newWeapons.Length;
			}
			
			foreach(UserWeapon w in newWeaponList)
			{
				newWeaponNames[index++]=w.id;
			}
			
			playerConfiguration.newWeapons=newWeaponNames;
			save();
			
			return newWeaponList[0];
		}
		return null;
	}
	
	/// <summary>
	/// List.Remove drops only the first occurrence of the id, and the list is saved only when it
	/// exists.
	/// </summary>
	public void setNotNewWeapon(UserWeapon weapon)
	{
		if(playerConfiguration.newWeapons!=null)
		{
			List<string> newWeaponList=new List<string>(playerConfiguration.newWeapons);
			newWeaponList.Remove(weapon.id);
			playerConfiguration.newWeapons=newWeaponList.ToArray();
			save();
		}
	}
	
	/// <summary>
	/// Ticks count 100 ns units, so dividing by 10,000,000, then 60, 60 and 24 gives whole days,
	/// and 864,000,000,000 ticks make one day. lastUpdateSpinTime must be a tick string; on a later
	/// day the spinner list is cleared and freeShuffleCount is capped at 99. Nothing is saved here.
	/// </summary>
	public void checkSpinnerTime()
	{
		long lastTime= long.Parse(playerConfiguration.lastUpdateSpinTime)/10000000/60/60/24;
		long today=System.DateTime.Now.ToLocalTime().Ticks/10000000/60/60/24;
		if(today>lastTime)
		{
			Debug.Log("today:"+today);
			playerConfiguration.lastUpdateSpinTime=System.DateTime.Now.ToLocalTime().Ticks.ToString();
			if(playerConfiguration.freeShuffleCount>99)
			{
				playerConfiguration.freeShuffleCount=99;
			}
			playerConfiguration.spinnerItemList=null;
		}
	}
	
	/// <summary>
	/// Applies only after specialOffShowedAfterMissionCount completed missions. An offer started on
	/// the same day with a positive duration is left alone; otherwise a new one starts now.
	/// </summary>
	public void checkSpecialOffTime()
	{
		
		if(playerConfiguration.completeMissionsCount>=specialOffShowedAfterMissionCount)
		{
			long lastTime= long.Parse(playerConfiguration.specialOffStartTime)/10000000/60/60/24;
			long today=(long)System.DateTime.Now.ToLocalTime().Ticks/10000000/60/60/24;
			if(today<=lastTime && playerConfiguration.specialOffDurationMin>0)
			{
				return;
			}
			
			// Unity's int Random.Range excludes the maximum, so the duration is 60–119 minutes and
			// the index is 0 or 1.
			playerConfiguration.specialOffDurationMin=Random.Range(60,120);
			playerConfiguration.specialOffStartTime=System.DateTime.Now.ToLocalTime().Ticks.ToString();
			playerConfiguration.specialOffIndex=Random.Range(0,2);
			needPopupSpecialOff=true;
		}
	}
	
	public void checkVungleTime()
	{
		long lastTime= long.Parse(playerConfiguration.lastVungleTime)/10000000/60/60/24;
		long today=System.DateTime.Now.ToLocalTime().Ticks/10000000/60/60/24;
		if(today<=lastTime)
		{
			return;
		}
	}
	
	/// <summary>
	/// True only while vungleTimes is at most 5 and isRMBPlayer is false.
	/// </summary>
	public bool canShowVungle()
	{
		bool b=playerConfiguration.vungleTimes<=5 && (!playerConfiguration.isRMBPlayer);
		Debug.Log("canShowVungle:" + b);
		return b;
	}
	
	/// <summary>
	/// Returns false for a null weapon or when the price from buyAmmoResource() cannot be paid. The
	/// weapon named "electricSaw" adds buyAmmoCount to oil instead of calling addAmmo().
	/// </summary>
	public bool buyAmmo(UserWeapon weapon)
	{
		if(weapon!=null)
		{
			Resource resource=weapon.buyAmmoResource();
			Debug.Log("buyAmmo:"+resource.cash+" "+playerConfiguration.resource.cash);
			if(playerConfiguration.resource>=resource)
			{
				playerConfiguration.resource-=resource;
				if(weapon.name!="electricSaw")
				{
					weapon.addAmmo();
				}else
				{playerConfiguration.oil+=weapon.buyAmmoCount;}
				GameSetting.GetInstance().save();
				return true;
			}else{
				return false;
				
			}
		}
		return false;
	}
	
	/// <summary>
	/// Passes the amount as the second Resource argument, where addGold uses the first; unlike
	/// addGold, nothing is saved here.
	/// </summary>
	public void addCash(int cash)
	{
		playerConfiguration.resource+=new Resource(0,cash);
	}
	
	public void addGold(int gold)
	{
		playerConfiguration.resource+=new Resource(gold,0);
		save();
	}
	
	public void addResource(Resource r)
	{
		playerConfiguration.resource+=r;
		save();
	}
	
	/// <summary>
	/// Three of each of seven consumables, one of gloves[0] and 40 gold. Every rewardItems call and
	/// addGold saves on its own.
	/// </summary>
	public void addFirstPurchaseBonus()
	{
		rewardItems(GameSetting.GetInstance().weaponConfiguration.normalGrenade,3);
		rewardItems(GameSetting.GetInstance().weaponConfiguration.highGrenade,3);
		rewardItems(GameSetting.GetInstance().weaponConfiguration.burnGrenade,3);
		rewardItems(GameSetting.GetInstance().weaponConfiguration.healthRecover,3);
		rewardItems(GameSetting.GetInstance().weaponConfiguration.timeFreeze,3);
		rewardItems(GameSetting.GetInstance().weaponConfiguration.headLargen,3);
		rewardItems(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget,3);
		rewardItems(GameSetting.GetInstance().weaponConfiguration.gloves[0],1);
		addGold(40);
	}
	
	/// <summary>
	/// The bonus is granted only on the first purchase, judged by isRMBPlayer before it is set
	/// true.
	/// </summary>
	public void purchaseResource(Resource r)
	{
		if(!playerConfiguration.isRMBPlayer)
		{
			addFirstPurchaseBonus();
		}
		playerConfiguration.isRMBPlayer=true;
		playerConfiguration.resource+=r;
		save();
	}
	
	/// <summary>
	/// Runs the daily checks in a fixed order: spinner, special offer, then daily tasks.
	/// </summary>
	public void checkTime()
	{
		checkSpinnerTime();
		checkSpecialOffTime();
		dailyTaskController.checkTime();
	}
	
	/// <summary>
	/// Looks for the sku in payments and then in specialOffPayments; the last match wins, so a
	/// special-offer match takes precedence and also records lastSpecialOffBuyTime.
	/// </summary>
	public void OnPaySuccess(string sku)
	{
		WeaponConfiguration.Payment payment=null;
		foreach(WeaponConfiguration.Payment p in GameSetting.GetInstance().weaponConfiguration.payments)
		{
			if(sku==p.sku)
			{
				payment=p;
			}
		}
		foreach(WeaponConfiguration.Payment p in GameSetting.GetInstance().weaponConfiguration.specialOffPayments)
		{
			if(sku==p.sku)
			{
				payment=p;
				GameSetting.GetInstance().playerConfiguration.lastSpecialOffBuyTime=System.DateTime.Now.ToLocalTime().Ticks.ToString();
			}
		}
		
		
		if(payment!=null)
		{
			if(GameSetting.GetInstance().playerConfiguration.isRMBPlayer==false)
			{
				
			}
			
			
			double cutOffR=1.0;
			if(isCutOff)
			{
				cutOffR=1.0+payment.cutOffRate;
			}
			// With isCutOff false the payment's resource is credited at 1.0, and purchaseResource
			// saves after any first-purchase bonus.
			Resource r=payment.resource*cutOffR;
			GameSetting.GetInstance().purchaseResource(r);
			
			GameSetting.GetInstance().save();
			string dollarString=payment.dollar.ToString();
			// Inserts a decimal point before the last two digits, so a dollar value of 499 becomes
			// "4.99".
			dollarString=dollarString.Insert(dollarString.Length-2,".");
			
		}else{
			Debug.Log ("Has no payment found");
		}
	}
	
}
