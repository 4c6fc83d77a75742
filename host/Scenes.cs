// The scene table: what each scene the game loads holds, and the prefabs the code loads or
// instantiates. Objects carry the game's scripts; every inspector reference left unassigned gets a
// blank placeholder (a child named after the field, carrying the field's type). Art stays blank.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Register must run once before any scene loads: it hands Engine the scene names, the Build
/// callback and every registered prefab. Build and Prefab both turn spec strings into objects
/// through a Builder, and all of them share the Fields table and the Controllers set.
/// </summary>
public static class Scenes {
	// Object entries, separated by ';': "path[#tag][@layer name or number][~][{field=spec|...}]:Type,Type". In braces,
	// "pos" places the object; other names set its scripts' fields (or the stand-ins' properties, and their fields to a
	// value or a link). path is "a/b" below the scene (or below the prefab root, "" being the root); '~' leaves it inactive.
	// A field spec (here or in Fields): "'value" a plain value; "@path" a link to an object of this
	// scene or prefab ("@" the prefab root; an array's one item); else a placeholder: "*" makes it a prefab, "~" inactive,
	// a number sizes an array ("a#b" names its items, # counting from 1), type names are added to it.

	/// Scenes in build order; each mission's level and the score scene follow.
	static readonly Dictionary<string, string> Table = new Dictionary<string, string> {
		{"FirstLoad", "FirstLoadSceneCtr:FirstLoadSceneCtr;AdVedioCallBack:AdVedioCallBack;AdVedioCallBack/AdMangager:AdMangager;AdPayCallback:AdPayCallback;CountdownTimer:CountdownTimer"},
		{"loading", "LoadingScenLogic:LoadingScenLogic;UI Root:UIRoot;UI Root/bg:UISprite,LoadingImageScaler;UI Root/progressBar:UISlider,LoadingFixDownPosition"},
		{"Equip", Menu + "UI Root/EquipManagerLogic:EquipManagerLogic;" + Slots("mainWeapon", "secondWeapon", "grenade", "bulletProof", "glove", "goldenClip", "goldenBullet")
			+ "UI Root/EquipManagerLogic/panel:UIPanel,SpringPanel;UI Root/EquipManagerLogic/panel/table:UIGrid"},
		// The map's tutorial layer keeps itself on at event state 0, for GameEntry to show the event's first step.
		{"GamePanel", Menu + "UI Root/PanelLogic:GameEntry;UI Root/PanelLogic/newWeaponNotification~:NewWeaponNotification;"
			+ "UI Root/mapPanel:UIPanel,SprintDraggablePanel,FixMapPanelClip;UI Root/mapPanel/map:FixMapScale;PlayerTutorials{shouldLordJalranoForce='true}:PlayerTutorialsController"},
		{"weapon", Menu + WeaponScreen + "UI Root/WeaponManagerLogic:WeaponManagerLogic"},
		{"WeaponDetial", "WeaponDetialLogic:WeaponDetialLogic,GameScenKeyEvent"},
		{"shop", Menu + "UI Root/ShopManagerLogic:ShopManagerLogic"},
		{"profile", Menu + "UI Root/ProfileManager:ProfileManager"},
		{"spinner", Menu + "UI Root/SpinnerManager:SpinnerManager"},
		{"slot", "SlotController:SlotController,GameScenKeyEvent;SlotController/left" + Reel + "SlotController/mid" + Reel + "SlotController/right" + Reel},
		{"propsManager", "ToolsLogic:ToolsLogic,GameScenKeyEvent"},
		{"CasinoTable", ""},
		{"JalranoShop", Menu + "UI Root/JalranoShopViewController:JalranoShopViewController,JalranoTopBarViewController;PlayerTutorials{isJalranoMode='true}:PlayerTutorialsController"},
		{"JalranoWeapon", Menu + WeaponScreen + "UI Root/JalranoWeaponManagerLogic:JalranoWeaponManagerLogic,JalranoTopBarViewController;"
			+ "PlayerTutorials{isJalranoMode='true|shouldLordJalranoForce='true}:PlayerTutorialsController"},
		{"endless_sniper", "EndlessSniperController#Player{enabled='false|hitPoints='0}:FPSPlayer;EndlessSniperController{pos='0 1.6 0}:EndlessSniperController,EndlessSniperCameraController,AudioSource;"
			+ "EndlessSniperController/Main Camera#MainCamera:Camera,EndlessSniperCameraKickBack;EndlessSniperController/FPS Weapons;EndlessSniperController/Sniper:EndlessSniperWeaponBehavior;EndlessSniperController/SVD:EndlessSniperWeaponBehavior;Story:EndlessSniperSFSM;Story/Near~{pos='0 0 25}:EndlessSniperZombieGenerator;"
			+ "Story/Mid~{pos='0 0 30}:EndlessSniperZombieGenerator;Story/Far~{pos='0 0 35}:EndlessSniperZombieGenerator;"
			+ "EndlessSniperUIManager:EndlessSniperUIManager,SplashBloodController,HurtFadeController,TimeFreezeFXController;PlayerTutorials:PlayerTutorialsController{isEndlessSniper='true};PlayerTutorials/Camera:Camera,UICamera"},
		{"endlessSniperScore", "UI Root:UIRoot;UI Root/EndlessScoreViewController:EndlessScoreViewController"},
		{SFSM_Sniper_Zombie.SCORE_SCENE, "UI Root:UIRoot;UI Root/ScoreController:ScoreController;UI Root/ScoreController/PaiObj/Btn01:RandomRewardBtn;"
			+ "UI Root/ScoreController/PaiObj/Btn02:RandomRewardBtn;UI Root/ScoreController/PaiObj/Btn03:RandomRewardBtn;UI Root/ScoreController/PaiObj/Btn04:RandomRewardBtn;"
			+ "UI Root/ScoreController/PaiObj/Btn05:RandomRewardBtn;UI Root/ScoreController/PaiObj/Btn06:RandomRewardBtn"},
	};

	/// The loadout's slot buttons ("grenade" is grenadeSlot), each its category's focus frame.
	static string Slots(params string[] names) {
		// Each name becomes one entry ending in ';', e.g. "glove" gives "UI
		// Root/EquipManagerLogic/gloveSlot:UISprite,UIButtonSoundGobal;". That trailing ';' lets
		// the result sit directly before the next literal entry in the Equip spec.
		return string.Concat(Array.ConvertAll(names, n => "UI Root/EquipManagerLogic/" + n + "Slot:UISprite,UIButtonSoundGobal;"));
	}

	/// The weapon screens' description and name fitters, and the gun models, one per weapon named as
	/// the weapon: the active one blinks and sparks at its first child on an upgrade.
	static string WeaponScreen => "UI Root/weaponInfo/description:UILabel,WeaponUIFixDescriptionWidth;UI Root/weaponInfo/name:UISprite,WeaponNameFixPosition;WeaponUI3D:WeaponUI3DController;"
		+ string.Concat(Array.ConvertAll("Rifle Shotgun zuolun Sniper Katana AK47 SVD electricSaw AK47_2 Shotgun_2 zuolun_2".Split(' '),
			w => "WeaponUI3D/" + w + ":WeaponUIBlink,Animation,WeaponUIFire;WeaponUI3D/" + w + "/muzzle;"));

	/// A slot machine reel: cells 100 high, moving 1200 a second at first and slowing to a stop.
	const string Reel = "{cellHeight='100|speedCurve='0 1200 1 0}:UIGrid,SlotGrid;";

	/// A menu: the tutorial layer (first, so it starts before the screen: the map's step shows once, the
	/// shop's before the shop marks it seen), the UI root and its camera, the top bar and the menu music.
	const string Menu = "PlayerTutorials:PlayerTutorialsController;PlayerTutorials/Camera:Camera,UICamera;"
		+ "UI Root:UIRoot;UI Root/Camera:Camera,UICamera;UI Root/TopBar:TopBarLogic;UIBackgroundAudioController:UIBackgroundAudioController;";

	/// A mission's level: the ground, the story controller, the player rig and the HUD.
	const string Level = "Ground{center='0 -0.5 0|size='500 1 500}:BoxCollider;StoryController:StoryController;!!!FPS Player Main:PlayerPropsManager;!!!FPS Player Main/FPS Camera{pos='0 1.6 0}:SmoothMouseLook;"
		+ "!!!FPS Player Main/FPS Camera/Main Camera#MainCamera:Camera,CameraKick,CameraBoom;!!!FPS Player Main/FPS Player#Player@Player{center='0 1 0}:FPSPlayer,Ironsights,FPSRigidBodyWalker,CapsuleCollider;"
		+ "!!!FPS Player Main/FPS Weapons{pos='0 1.6 0}:PlayerWeapons;UI Root:UIRoot;UI Root/SnipUIManager:SnipUIManager,SplashBloodController,HurtFadeController,TimeFreezeFXController,LeftRightUIController;LookAtTarget;"
		+ "UI Root/SnipUIManager/Camera@NGUI:Camera,UICamera;UI Root/SnipUIManager/killStreak:KillStreakUIController;UI Root/SnipUIManager/killStreak/num/label:UILabel;PlayerTutorials:PlayerTutorialsController;PlayerTutorials/Camera:Camera,UICamera";

	/// The screen each tutorial step shows on, from step 1: E the loadout, M the map, 1 and 2 the
	/// training missions. Equip opens first and after each mission: the rewind points 15 and 29 and
	/// the last step lie there; the map offers training 1 up to state 16. A step loads the next one
	/// when both share a screen (18 and 25 load 20 and 27 themselves).
	const string TutorialScreens = "EEEEEEEEEEEEEEE" + "MM" + "11111111111" + "EEEEEEE" + "MM" + "2222222222" + "E";

	/// The tap a step asks for, sent on release: the ones leaving a screen, and training 1's pause
	/// menu opened for step 25 and closed after it.
	static readonly Dictionary<int, string> TutorialTaps = new Dictionary<int, string> {
		{15, "EquipManagerLogic.OnEquipManager"}, {16, "PanelLogic.OnShowTutorials0MissionInfo"}, {17, "missionInfoObject_C.OnStart"},
		{24, "SnipUIManager.OnTutorialsPause"}, {27, "PauseUI_C.OnClose"},
		{35, "EquipManagerLogic.OnEquipManager"}, {36, "PanelLogic.OnShowTutorials1MissionInfo"}, {37, "missionInfoObject_C.OnStart"},
	};

	/// The event tutorial: the map's step opens the event weapon screen, whose step opens the shop.
	static readonly Dictionary<int, string> JalranoTaps = new Dictionary<int, string> {
		{1, "PanelLogic.OnPushToJalrano"}, {2, "JalranoWeaponManagerLogic.OnShop"},
	};

	/// <summary>
	/// Returns extra brace values for a step that has an entry in the tap table, and "" otherwise.
	/// </summary>
	static string Tap(Dictionary<int, string> taps, int step) {
		string tap;
		// The text starts with '|', so it must go inside an open brace group, just before its '}'.
		// For example, step 15 gives
		// "|eventObjectName='EquipManagerLogic|eventFuncName='OnEquipManager".
		return taps.TryGetValue(step, out tap) ? "|eventObjectName='" + tap.Split('.')[0] + "|eventFuncName='" + tap.Split('.')[1] : "";
	}

	/// Resources paths of prefabs ("=name": one an inspector field names); the first entry is the root.
	static readonly Dictionary<string, string> Prefabs = new Dictionary<string, string> {
		{"Prefabs/grenades_1", "@12:Grenade,Rigidbody,SphereCollider,MeshRenderer"},
		{"Prefabs/grenades_2", "@12:HighGrenade,Rigidbody,SphereCollider,MeshRenderer"},
		{"Prefabs/grenades_3", "@12:BurnGrenade,Rigidbody,SphereCollider,MeshRenderer"},
		{"Prefabs/buff_fire", ":ParticleSystem"},
		{"Prefabs/ZombieAttractTarget", "#npc_follow_target:ZombieAttractTarget,Rigidbody,SphereCollider,Animation,NavMeshAgent"},
		{"Prefabs/SelfDestructTarget", "#npc_follow_target:SelfDestructTarget,ZombieAttractTarget,Rigidbody,SphereCollider,Animation,NavMeshAgent"},
		{"prefabs/WatchAdGetGrenadesWindow", ":WatchAdGetGrenadesWindow"},
		{"Prize2", ":ShowItem"},
		{"=mapButton", ":DebugMapButton;Label:UILabel"},
		{"=brick", ":Brick,BoxCollider,MeshRenderer,ParticleSystem"},
		{"=pauseUI", "{sensitivitySlider=@sensitivitySlider|musicSwitcher=@musicSwitcher|soundSwitcher=@soundSwitcher|leftAimSwitcher=@leftAimSwitcher}:SnipUIPauseManager;"
			+ "sensitivitySlider/foreground{localScale='200 1 1}:Transform;sensitivitySlider/thumb;"
			+ "sensitivitySlider{foreground=@sensitivitySlider/foreground|thumb=@sensitivitySlider/thumb|eventReceiver=@|functionName='OnUpdateSensitivity}:UISlider;"
			+ "musicSwitcher{eventFuncName='OnUpdateMusicState}:SnipUISwitcher;soundSwitcher{eventFuncName='OnUpdateSoundState}:SnipUISwitcher;"
			+ "leftAimSwitcher{eventFuncName='OnUpdateLeftHandAimState}:SnipUISwitcher"},
	};

	/// Inspector references filled other than with a bare placeholder, by "Class.field" (by "Class":
	/// what every placeholder of that class also carries).
	static readonly Dictionary<string, string> Fields = new Dictionary<string, string> {
		{"UIBackgroundAudioController.backgroundAudio", "*UIBackgroundAudio,AudioSource"},
		{"LoadingScenLogic.loadingPoint", "4"},
		{"LoadingScenLogic.bg", "@UI Root/bg"},
		{"LoadingImageScaler.bounds", "'1136 640"},
		{"LoadingFixDownPosition.anchor", "@UI Root/bg"},
		{"EquipManagerLogic.defaultForceGameObject", "@UI Root/EquipManagerLogic/mainWeaponSlot"},
		{"EquipManagerLogic.secondWeaponSlot", "@UI Root/EquipManagerLogic/secondWeaponSlot"},
		{"EquipManagerLogic.topBar", "@UI Root/TopBar"},
		{"EquipManagerLogic.panel", "@UI Root/EquipManagerLogic/panel"},
		{"EquipManagerLogic.table", "@UI Root/EquipManagerLogic/panel/table"},
		{"EquipManagerLogic.items", "9"},
		{"EquipManagerLogic.itemsNumController", "9"},
		{"EquipManagerLogic.itemSlots", "9,UISprite,UIButtonSoundGobal,item#Slot"},
		{"UIButtonSoundGobal.messageName", "'PlayButton1Sound"},
		{"EquipManagerLogic.buyConfirmObject", "*BuyConfirmLogic"},
		{"EquipManagerLogic.characterBuyConfirm", "*ShopCharacterBuyConfirm"},
		{"EquipManagerLogic.characterCell", "*EquipCharacterCell"},
		{"EquipManagerLogic.compareGameObject", "*EquipWeaponCompareManager"},
		{"EquipManagerLogic.itemBuyConfirm", "*ShopItemBuyConfirm"},
		{"EquipManagerLogic.itemCell", "*EquipTableItemCell"},
		{"EquipManagerLogic.luckOfMoneyGameObject", "*LuckOfMoneyController"},
		{"EquipManagerLogic.unlockItemSlotConfirm", "*UnlockItemConfirm"},
		{"EquipManagerLogic.weaponCell", "*EquipTableWeaponCell"},
		{"EquipManagerLogic.PopupWindowObject", "*PopupWindow"},
		{"GameEntry.mapButton", "@=mapButton"},
		{"GameEntry.killAllMapButton", "*MapButton,UIButtonSoundGobal"},
		{"GameEntry.protectMapButton", "*MapButton,UIButtonSoundGobal"},
		{"GameEntry.bossMapButton", "*MapButton,UIButtonSoundGobal"},
		{"GameEntry.timeLimitMapButton", "*MapButton,UIButtonSoundGobal"},
		{"GameEntry.mapButtonPanel", "MapButtonPanelPosition"},
		{"MapButtonPanelPosition.followTarget", "@UI Root/mapPanel"},
		{"FixMapPanelClip.map", "@UI Root/mapPanel/map"},
		{"MapButton.functionName", "'OnShowMissionInfo"},
		{"DebugMapButton.functionName", "'OnStartStory"},
		{"GameEntry.missionInfoObject", "*MissionInfoController"},
		{"MissionInfoController.rewardSlotObjects", "3"},
		{"MissionInfoController.rewardSlotSprites", "3"},
		{"MissionInfoController.rewardSlotLabels", "3"},
		{"MissionInfoController.difficultySprites", "5"},
		{"GameEntry.dailyTaskBtn", "TweenScale"},
		{"GameEntry.topBarGoldObject", "TweenScale"},
		{"GameEntry.topBarCashObject", "TweenScale"},
		{"GameEntry.onlineRewardBtn", "TweenRotation"},
		{"GameEntry.vungleGoldFlyObject", "TweenPosition,VungleGoldTopController"},
		{"GameEntry.vungleGoldWord", "UILabel"},
		{"GameEntry.debugMapButtonPanel", "UIGrid"},
		{"GameEntry.dailyTaskObject", "*~DailyTaskViewController"},
		{"GameEntry.endlessSniperMissionGameObject", "*EndlessSniperMissionViewController"},
		{"GameEntry.failRecommendObject", "*~FailRecommendViewController"},
		{"GameEntry.onlineRewardObject", "*~OnlineRewardsViewController"},
		{"GameEntry.specialGiftObj", "*~SpecialGiftPopupController"},
		{"GameEntry.specialOffObject", "*~SpecialOffPopupController"},
		{"GameEntry.luckOfMoneyGameObject", "*LuckOfMoneyController"},
		{"GameEntry.PopupWindowObject", "*PopupWindow"},
		{"GameEntry.specialOffBtn", "SpecialOffController"},
		{"DailyTaskViewController.cell", "*DailyTaskCell"},
		{"DailyTaskViewController.cellParent", "UIGrid"},
		{"EndlessSniperMissionViewController.rewards", "3"},
		{"WeaponManagerLogic.topBar", "@UI Root/TopBar"},
		{"WeaponManagerLogic.ammoBtnObj", "BoxCollider"},
		{"WeaponManagerLogic.unlockWord", "UILabel"},
		{"WeaponManagerLogic.chooseEquipWeaponIndex", "*ChooseEquipIndexController"},
		{"WeaponManagerLogic.luckOfMoneyGameObject", "*LuckOfMoneyController"},
		{"WeaponManagerLogic.unlockRightWeaponSlotGameObject", "*UnlockItemConfirm"},
		{"WeaponManagerLogic.weaponBuyConfirm", "*WeaponBuyConfirmLogic"},
		{"WeaponManagerLogic.weaponFlyingAmmo", "*WeaponFlyingAmmoController"},
		{"WeaponManagerLogic.weaponTableCell", "*WeaponScenTableCell"},
		{"WeaponManagerLogic.PopupWindowObject", "*PopupWindow"},
		{"WeaponManagerLogic.description", "@UI Root/weaponInfo/description"},
		{"WeaponManagerLogic.nameSprite", "@UI Root/weaponInfo/name"},
		{"WeaponNameFixPosition.description", "@UI Root/weaponInfo/description"},
		{"WeaponUI3DController.weaponObjs", "WeaponUIBlink"},
		{"ShopManagerLogic.bankCell", "*ShopBankItemCell"},
		{"ShopManagerLogic.characterCell", "*ShopCharacterCell"},
		{"ShopManagerLogic.itemCell", "*ShopItemCell"},
		{"ShopManagerLogic.luckOfMoneyGameObject", "*LuckOfMoneyController"},
		{"ShopManagerLogic.panel", "SpringPanel,FixShopTablePanel"},
		{"ShopManagerLogic.PopupWindowObject", "*PopupWindow"},
		{"ShopManagerLogic.firstPurchaseBonusObject", "~FirstPurchaseBonusController"},
		{"ShopManagerLogic.shopBankBuyConfirm", "*ShopBankBuyConfirm"},
		{"ShopManagerLogic.shopCharacterBuyConfirm", "*ShopCharacterBuyConfirm"},
		{"ShopManagerLogic.shopItemBuyConfirm", "*ShopItemBuyConfirm"},
		{"ProfileManager.PopupWindowObject", "*PopupWindow"},
		{"SpinnerManager.slotList", "8"},
		{"SpinnerManager.spinCost", "'0,100,200,300,400,500,600,700,800"},
		{"SpinnerManager.maskBg", "TweenAlpha"},
		{"SpinnerRotationItem.maxSpeed", "'720"},
		{"SpinnerRotationItem.upAccelerated", "'720"},
		{"SpinnerRotationItem.n", "'2"},
		{"SpinnerManager.luckOfMoneyGameObject", "*LuckOfMoneyController"},
		{"SpinnerManager.prizeGameObject", "*SpinnerPriceController"},
		{"SpinnerManager.PopupWindowObject", "*PopupWindow"},
		{"SlotController.leftGrid", "@SlotController/left"},
		{"SlotController.midGrid", "@SlotController/mid"},
		{"SlotController.rightGrid", "@SlotController/right"},
		{"SlotController.spinItem", "*UISprite"},
		{"JalranoShopViewController.gWeaponSign", "*JalranoShopGiftWeapon"},
		{"JalranoShopViewController.gbox", "*JalranoGiftBoxViewController"},
		{"JalranoShopViewController.ibox", "*JalranoItemBoxViewController"},
		{"JalranoShopViewController.luckOfItemObject", "*LuckOfMoneyController"},
		{"JalranoShopViewController.luckOfMoneyGameObject", "*LuckOfMoneyController"},
		{"JalranoTopBarViewController.backBtn", "BoxCollider,UIButtonSoundGobal"},
		{"JalranoWeaponManagerLogic.jalranoWeaponResourceItem", "3"},
		{"TopBarLogic.backBtn", "BoxCollider,UIButtonSoundGobal"},
		{"ScoreController.jalranoSlot", "4"},
		{"ScoreController.headshots", "TweenAlpha,WordCountAnimation"},
		{"ScoreController.kills", "TweenAlpha,WordCountAnimation"},
		{"ScoreController.missionTime", "WordCountAnimation"},
		{"ScoreController.xpBar", "SlideBarValueAnimation"},
		{"ScoreController.levelUpNotificationObject", "~LevelupController"},
		{"ScoreController.gloveSignObject", "UISprite"},
		{"ScoreController.PaiObj", "@UI Root/ScoreController/PaiObj"},
		{"ScoreController.PaiPropSpriteList", "6,~"},
		{"ScoreController.PaiPropTeXiaoList01", "6,~"},
		{"ScoreController.PaiPropTeXiaoList02", "6,~"},
		{"ScoreController.PaiPropNumList", "6,~"},
		{"EndlessScoreViewController.headshots", "TweenAlpha,WordCountAnimation"},
		{"EndlessScoreViewController.kills", "TweenAlpha,WordCountAnimation"},
		{"EndlessScoreViewController.missionTime", "WordCountAnimation"},
		{"EndlessScoreViewController.xpBar", "SlideBarValueAnimation"},
		{"EndlessScoreViewController.levelUpNotificationObject", "~LevelupController"},
		{"EndlessScoreViewController.gloveSignObject", "UISprite"},
		{"ScoreSlotItem.label", "WordCountAnimation"},
		{"LevelupController.originalItem", "*LevelupItemController"},
		{"LevelupItemController.itemSprite", "ScaleToFitBound"},
		{"EndlessSniperBestWaveViewController.originalItem", "*LevelupItemController"},
		{"EndlessSniperBestWaveViewController.itemParent", "UIGridMid"},
		{"EndlessSniperController.levelLoadFadeObj", "*LevelLoadFade"},
		{"EndlessSniperController.scenMusic", "1"},
		{"State.eventList", "EndlessSniperZombieGenerator"},
		{"State.warningFrontWord", "'true"},
		{"EndlessSniperReloadViewController.g", "UISprite"},
		{"FPSPlayer.levelLoadFadeObj", "*LevelLoadFade"},
		{"FPSPlayer.weaponObj", "@!!!FPS Player Main/FPS Weapons"},
		{"FPSPlayer.shadow", "Projector"},
		{"PlayerPropsManager.scenMusic", "1"},
		{"PlayerPropsManager.scoreViewController", "~"},
		{"SmoothMouseLook.ignoreCamera", "@UI Root/SnipUIManager/Camera"},
		{"SnipUIManager.itemSlots", "9"},
		{"SnipUIManager.ammoObject", "TweenAlphaGroup"},
		{"SnipUIManager.flyGoldOriginal", "*FlyingGoldController"},
		{"SnipUIManager.grenadeBtnObject", "UIButtonMessage"},
		{"SnipUIManager.pauseUI", "@=pauseUI"},
		{"SnipUIManager.itemMessageReciever", "@!!!FPS Player Main"},
		{"SnipUISwitcher.eventListener", "@"},
		{"UISwitcherBg", "MeshFilter,MeshRenderer"},
		{"SnipUIManager.newZombieTypeController", "~"},
		{"HurtFadeController.hurtFadeSprites", "1"},
		{"TimeFreezeFXController.sprites", "1"},
		{"HeadShotUIController.gold", "*FlyingGoldController"},
		{"HeadShotUIController.headshot", "TweenAlpha"},
		{"HeadShotUIController.word", "TweenAlpha"},
		{"KillStreakUIController.gold", "*FlyingGoldController"},
		{"KillStreakUIController.num", "@UI Root/SnipUIManager/killStreak/num"},
		{"KillStreakUIController.word", "TweenAlpha"},
		{"MissionNotificationController.originalObject", "*MissionNotificationWord"},
		{"NewZombieTypeController.originalItem", "*UISprite"},
		{"UIWeaponStarController.bgStar", "*"},
		{"TopBarLogic.panelSetting", "*"},
		{"SnipUIManager.warningObject", "*"},
		{"WeaponUI3DController.sparkObject", "*"},
		{"Grenade.particleObject", "*"},
		{"HighGrenade.particleObject", "*"},
		{"BurnGrenade.particleObject", "*"},
		{"ZombieAttractTarget.particleObject", "*"},
		{"GunEjectTrace.thumpEffect", "*"},
		{"DailyTaskCell.rewardObject", "*"},
		{"DailyTaskViewController.goldObject", "*"},
		{"DailyTaskViewController.cashObject", "*"},
		{"OnlineRewardsViewController.goldObject", "*"},
		{"OnlineRewardsViewController.cashObject", "*"},
		{"JalranoWeaponManagerLogic.luckItem", "*"},
		{"EndlessSniperUIManager.warningWordOriginal", "*"},
		{"EndlessSniperUIManager.bestWaveOriginal", "*"},
		{"WeaponManagerLogic.damageLabel", "UILabel"},
		{"WeaponUIProgress", "MeshFilter,MeshRenderer"},
		{"NumSign", "MeshRenderer"},
		{"UIWeaponStarController.originalStar", "*UISprite"},
		{"UIWeaponStarController.starFx", "*WeaponStarFX"},
		{"FSMZombieAI.zombieObject", "@"},
		{"ZombieHead.zombieAI", "@"},
		{"ZombieBody.zombieAI", "@"},
		{"ZombieBossGenerator.boss", "@Zombies/police"},
		{"FSMBossAI.throwObject", "@=brick"},
		{"FSMBossAI.throwTransform", "@throwTransform"},
		{"ZombieFlyGenerator.zombieList", "@Zombies/flyZombie"},
		{"TutorialsBase.controller", "@ui"},
		{"Tutorials_25_Controller.pauseManager", "~"},
		{"TutorialsUIController.description", "UILabel"},
	};

	/// <summary>
	/// TypeNamed searches these two assemblies, and Ours and Fill treat only types from the game
	/// assembly as scripts to fill.
	/// </summary>
	static readonly Assembly game = typeof(GameSetting).Assembly, engine = typeof(GameObject).Assembly;
	/// <summary>
	/// Objects built on demand for "=name" links, cached by that key. The dictionary is static, so
	/// each such object is built once and shared by every Builder and scene.
	/// </summary>
	static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();

	/// The scripts the scenes carry: a reference to one is that scene's object, or none.
	static readonly HashSet<Type> Controllers = new HashSet<Type>();

	/// <summary>
	/// The order matters. Prefab specs are built first, then Controllers is collected, then prefabs
	/// are registered, and zombie clips are added last. Controllers must be complete before the
	/// first Builder runs, because Make consults it. The clips need the zombie prefabs to be
	/// loadable through Resources.
	/// </summary>
	public static void Register() {
		// Works on a copy, so Prefabs keeps only its own entries; Link reads the "=name" specs
		// from it later.
		Dictionary<string, string> prefabs = new Dictionary<string, string>(Prefabs);
		// One prefab per zombie kind: every ZombieType name, plus flyZombie.
		List<string> zombies = new List<string>(Enum.GetNames(typeof(Const.ZombieType))) { "flyZombie" };
		foreach (string z in zombies) {
			// Picks the AI script: names starting with "crawl", then dog, police and flyZombie
			// each get their own class, and the rest get FSMZombieAI.
			string ai = z.StartsWith("crawl") ? "FSMCrawlZombieAI" : z == "dog" ? "FSMDogAI" : z == "police" ? "FSMBossAI" : z == "flyZombie" ? "FSMFlyZombieAI" : "FSMZombieAI";
			// The root is tagged Zombie; Head and Body sit on the Zombie layer at heights 1.6 and
			// 0.8 with sized colliders. Police also gets a throwTransform child, which the
			// "@throwTransform" link in Fields for FSMBossAI resolves against inside this prefab.
			prefabs["Zombies/" + z] = "#Zombie:" + ai + ",Animation,NavMeshAgent;Head@Zombie{pos='0 1.6 0|radius='0.3}:ZombieHead,SphereCollider;"
				+ "Body@Zombie{pos='0 0.8 0|size='0.8 1.6 0.6}:ZombieBody,BoxCollider" + (z == "police" ? ";throwTransform{pos='0.4 2.4 0.8}" : "");
		}
		// Table scenes first; each mission scene not already listed is added once, so mission
		// scenes later fall through to the Level spec in Build.
		List<string> names = new List<string>(Table.Keys);
		foreach (StaticMissionContent.Mission m in new StaticMissionContent(null).missions) {
			if (!names.Contains(m.scen)) names.Add(m.scen);
			// Each kind of zombie plays in some story: crawlers protect, dogs and flying zombies race the clock.
			string kinds = m.type == "protect" ? "crawlMaleZombie1,crawlFemaleZombie1" : m.type == "timeLimit" ? "dog" : "MaleZombie1,FemaleZombie1";
			// timeLimit stories end their generators at 30 seconds; all other stories end at 300.
			string end = m.type == "timeLimit" ? "30" : "300";
			// A boss story has one boss generator 30 ahead. Other stories spawn 3 zombies every 2
			// seconds, 25 ahead, and timeLimit stories also add 2 flying zombies every 3 seconds.
			string events = m.type == "boss" ? "Boss{pos='0 0 30|endTime='300}:ZombieBossGenerator"
				: "Zombies{pos='0 0 25|num='3|zombieList='" + kinds + "|deltaTime='2|endTime='" + end + "}:ZombieGeneratorV2"
				+ (m.type == "timeLimit" ? ";Fly{pos='0 3 25|num='2|deltaTime='3|endTime='" + end + "}:ZombieFlyGenerator" : "");
			// Keyed "Story/" plus the mission's story. The root carries the story script with its
			// type and enemy kind, and protect stories add an npc-tagged ProtectTarget 5 ahead.
			prefabs["Story/" + m.story] = "{storyType='" + (m.type == "timeLimit" ? "TIME_LIMIT" : "KILL_ALL") + "|storyEnemyType='"
				+ (m.type == "protect" ? "Protect" : "NORMAL") + "}:SFSM_Sniper_Zombie;" + events + (m.type == "protect" ? ";Target#npc{pos='0 0 5}:ProtectTarget" : "");
		}
		// TutorialScreens holds 15+2+11+7+2+10+1 = 48 letters, one per step, so step i reads
		// TutorialScreens[i - 1].
		for (int i = 1; i <= 48; i++) {
			// The brace group is left open here; each use below appends values and closes it.
			string step = "TutorialsStateUniversallyController{state='" + i + "|isMaskEvent='true";
			// Endless tutorial steps 1 to 3: step 1 uses its own controller with no values, while
			// steps 2 and 3 use the universal controller. Every tutorial prefab has a "ui" child,
			// which TutorialsBase.controller links to through "@ui".
			if (i <= 3) prefabs["Tutorials/Tutorials_Endless_" + i] = ":" + (i == 1 ? "Tutorials_1_Controller" : step + "}") + ";ui:TutorialsUIController,UIPanel";
			// The event tutorial adds only JalranoTaps (step 3 has none) and sets no
			// shouldLoadNextState.
			if (i <= 3) prefabs["Tutorials/Jalrano_Tutorials_" + i] = ":" + step + Tap(JalranoTaps, i) + "};ui:TutorialsUIController,UIPanel";
			// True when step i and step i+1 share a screen letter. For example, step 16 compares
			// 'M' with 'M' and gives true, while step 15 compares 'E' with 'M' and gives false.
			// The i < 48 test keeps the read inside the 48-letter string. The bool prints as True
			// or False, which Value parses back.
			step += "|shouldLoadNextState='" + (i < 48 && TutorialScreens[i - 1] == TutorialScreens[i]) + Tap(TutorialTaps, i) + "}";
			// Steps 1, 18 and 25 use their own controller classes, so this step text (including
			// any tap) is dropped for them.
			prefabs["Tutorials/Tutorials_" + i] = ":" + (i == 1 || i == 18 || i == 25 ? "Tutorials_" + i + "_Controller" : step) + ";ui:TutorialsUIController,UIPanel";
		}
		foreach (string spec in new List<string>(Table.Values) { Level })
			foreach (string e in Regex.Replace(spec, "{[^}]*}", "").Split(';'))
				if (e.Contains(":")) foreach (string t in e.Substring(e.LastIndexOf(':') + 1).Split(',')) if (Ours(TypeNamed(t))) Controllers.Add(TypeNamed(t));
		Engine.SceneNames = names;
		Engine.SceneBuilder = Build;
		foreach (KeyValuePair<string, string> p in prefabs) {
			// "=name" entries are skipped; Link builds them on first use. The prefab's name is the
			// key's last segment, e.g. "Prefabs/grenades_1" gives "grenades_1".
			if (!p.Key.StartsWith("=")) Engine.RegisterPrefab(p.Key, Prefab(p.Key.Substring(p.Key.LastIndexOf('/') + 1), p.Value));
		}
		// The attack clips strike halfway through, by their event; its int is the side (attack1 left, attack2 right).
		string[] attacks = { "attack", "attack1", "attack2", "throw" };
		foreach (string z in zombies) {
			// Loads the prefab registered just above; this would fail if it ran before
			// registration.
			Animation a = ((GameObject)Resources.Load("Zombies/" + z)).GetComponent<Animation>();
			for (int i = 0; i < attacks.Length; i++) {
				AnimationClip clip = new AnimationClip { name = attacks[i] };
				// intParameter i % 3 gives attack 0, attack1 1, attack2 2 and throw 0.
				clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "attackTarget", intParameter = i % 3 });
				a.AddClip(clip, attacks[i]);
			}
		}
	}

	/// Builds the named scene; a scene holding no script of ours stays empty.
	public static void Build(string scene) {
		// Uses the same writer as Program.Say, so scene loads appear in the output between command
		// replies.
		if (Engine.LogWriter != null) Engine.LogWriter.WriteLine("[scene " + scene + "]");
		string spec;
		// A null root places the spec's objects at the scene's top level.
		if (Table.TryGetValue(scene, out spec)) {
			new Builder(null).Place(spec);
		} else if (Engine.SceneNames.Contains(scene)) {
			// A scene listed in SceneNames but missing from Table is a mission level and gets the
			// shared Level spec; any other name builds nothing.
			new Builder(null).Place(Level);
		}
	}

	static GameObject Prefab(string name, string spec) {
		GameObject root = Engine.NewPrefab(name);
		// The root is entry "" of the spec, so ":Type" adds components to the prefab root itself
		// and "a/b" paths hang below it.
		new Builder(root).Place(spec);
		return root;
	}

	/// A plain value: numbers, words, enum names, "x y z" or "x y" vectors, "a,b" arrays, "t v t v" curves.
	static object Value(Type t, string s) {
		if (t == typeof(AnimationCurve)) {
			float[] n = Array.ConvertAll(s.Split(' '), x => float.Parse(x, CultureInfo.InvariantCulture));
			// Numbers pair up as (time, value). For example, "0 1200 1 0" gives keys (0, 1200) and
			// (1, 0); an odd last number is dropped by the integer division.
			Keyframe[] keys = new Keyframe[n.Length / 2];
			for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(n[2 * i], n[2 * i + 1]);
			return new AnimationCurve(keys);
		}
		if (t.IsArray) {
			// Items are split at commas and each is parsed as the element type, so an item cannot
			// contain a comma or be an array itself.
			string[] parts = s.Split(',');
			Array a = Array.CreateInstance(t.GetElementType(), parts.Length);
			for (int i = 0; i < parts.Length; i++) a.SetValue(Value(t.GetElementType(), parts[i]), i);
			return a;
		}
		if (t == typeof(Vector3) || t == typeof(Vector2)) {
			// Components are space-separated; a Vector3 needs three numbers and a Vector2 reads
			// the first two.
			float[] p = Array.ConvertAll(s.Split(' '), x => float.Parse(x, CultureInfo.InvariantCulture));
			return t == typeof(Vector2) ? (object)new Vector2(p[0], p[1]) : new Vector3(p[0], p[1], p[2]);
		}
		// Enum names must match in case. Everything else converts with the invariant culture, so
		// "0.3" reads the same under every locale.
		return t.IsEnum ? Enum.Parse(t, s) : Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	static Type TypeNamed(string name) {
		// Game types are looked up by bare name and engine types under UnityEngine. An unknown
		// name throws and stops the Register or Build in progress.
		return game.GetType(name) ?? engine.GetType("UnityEngine." + name) ?? throw new ArgumentException("no type " + name);
	}

	/// Stand-ins (engine, NGUI, kits) keep their own defaults: only the game's scripts are filled.
	static bool Ours(Type t) {
		// Engine and library types are never filled.
		if (t.Assembly != game) return false;
		for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType) if (StandIns.Contains(t.Name)) return false;
		return true;
	}

	/// <summary>
	/// Matched by simple class name in Ours.
	/// </summary>
	static readonly HashSet<string> StandIns = new HashSet<string>(("AIBehaviors AIBehaviorsAnimationStates CameraKick FPSRigidBodyWalker IgnoreTimeScale Ironsights LevelLoadFade "
		+ "PlayerWeapons TypewriterEffect UIAtlas UIButtonMessage UICamera UIDraggablePanel UIDrawCall UIFont UIGrid UIPanel UIRoot UIScrollBar UISlider "
		+ "UISpriteAnimation UIWidget WeaponBehavior iTween iTweenPath").Split(' '));

	/// <summary>
	/// Places one scene or prefab. objects maps spec paths to their objects, own holds each
	/// component's brace values, and placed lists every component from its entries, in order. Make
	/// searches placed for scripts to link to.
	/// </summary>
	class Builder {
		readonly GameObject root;
		readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
		readonly Dictionary<Component, Dictionary<string, string>> own = new Dictionary<Component, Dictionary<string, string>>();
		readonly List<Component> placed = new List<Component>();
		/// <summary>
		/// 0 for scene builders and registered prefabs; each prefab placeholder's builder is one
		/// level deeper, and Make stops filling prefab placeholders at 3.
		/// </summary>
		int nest;

		public Builder(GameObject root) {
			this.root = root;
			// Path "" maps to the prefab root, so the "" entry and a bare "@" link both reach it;
			// a scene builder has no "" path.
			if (root != null) objects[""] = root;
		}

		public void Place(string spec) {
			foreach (string raw in spec.Split(';')) {
				string e = raw.Trim();
				Dictionary<string, string> values = null;
				// Only the first '{' and first '}' are used, so a value cannot contain '}'.
				int open = e.IndexOf('{'), close = e.IndexOf('}');
				if (open >= 0) {
					values = new Dictionary<string, string>();
					foreach (string kv in e.Substring(open + 1, close - open - 1).Split('|')) {
						int eq = kv.IndexOf('=');
						// Splits at the first '='. The stored value keeps its leading ' or @, e.g.
						// "pos='0 1.6 0" stores "'0 1.6 0" under "pos".
						values[kv.Substring(0, eq)] = kv.Substring(eq + 1);
					}
					e = e.Remove(open, close - open + 1);
				}
				// Skips blanks from trailing ';'. An entry of only braces and types, like
				// "{...}:SnipUIPauseManager", still goes on with head "" (the prefab root).
				if (e.Length == 0 && values == null) continue;
				int colon = e.LastIndexOf(':');
				// Text after the last ':' is the type list. An entry with no ':' (like
				// "LookAtTarget" or ".../muzzle") only creates its object and its parents.
				string head = colon < 0 ? e : e.Substring(0, colon);
				// Suffixes come off from the end in a fixed order, '~', then '@', then '#', so a
				// head must be written "path#tag@layer~". For example, "FPS Player#Player@Player"
				// gives tag Player and layer Player.
				bool inactive = head.EndsWith("~");
				if (inactive) head = head.Substring(0, head.Length - 1);
				string layer = null, tag = null;
				int at = head.IndexOf('@');
				if (at >= 0) {
					layer = head.Substring(at + 1);
					head = head.Substring(0, at);
				}
				int hash = head.IndexOf('#');
				if (hash >= 0) {
					tag = head.Substring(hash + 1);
					head = head.Substring(0, hash);
				}
				GameObject g = Obj(head);
				// A layer starting with a digit is a number ("@12"); anything else is a layer
				// name.
				if (layer != null) g.layer = char.IsDigit(layer[0]) ? int.Parse(layer) : LayerMask.NameToLayer(layer);
				if (tag != null) g.tag = tag;
				string pos;
				// Substring(1) drops the quote, and the position is local to the object's parent.
				if (values != null && values.TryGetValue("pos", out pos)) g.transform.localPosition = (Vector3)Value(typeof(Vector3), pos.Substring(1));
				if (colon >= 0) {
					foreach (string t in e.Substring(colon + 1).Split(',')) {
						// Add reuses a component the object already has, so listing a type twice,
						// or naming Transform, yields the existing one.
						Component c = Add(g, TypeNamed(t.Trim()));
						placed.Add(c);
						if (values == null) continue;
						// Every component of the entry shares the same values; Fill reads them
						// later for game scripts.
						own[c] = values;
						foreach (KeyValuePair<string, string> kv in values) {
							PropertyInfo pi = c.GetType().GetProperty(kv.Key);
							FieldInfo fi = c.GetType().GetField(kv.Key);
							if (pi != null && pi.CanWrite) pi.SetValue(c, Value(pi.PropertyType, kv.Value.Substring(1)));
							else if (fi != null && !Ours(c.GetType())) fi.SetValue(c, kv.Value.StartsWith("@") ? Ref(fi.FieldType, kv.Value.Substring(1)) : Value(fi.FieldType, kv.Value.Substring(1)));
						}
					}
				}
				// Deactivated only after its components are added and their values set.
				if (inactive) g.SetActive(false);
			}
			foreach (Component c in placed.ToArray()) {
				// Depth 0 means this is a spec component, so its placeholders get their own fields
				// filled one level further.
				Fill(c, 0);
			}
		}

		GameObject Obj(string path) {
			GameObject g;
			if (objects.TryGetValue(path, out g)) return g;
			int slash = path.LastIndexOf('/');
			// Parents are created first by recursion. Top-level paths hang under the prefab root,
			// or at the scene's top when root is null.
			Transform parent = slash < 0 ? (root == null ? null : root.transform) : Obj(path.Substring(0, slash)).transform;
			g = Child(parent, slash < 0 ? path : path.Substring(slash + 1));
			// Memoised, so every entry that names a path, or a parent of one, reuses the same
			// object.
			objects[path] = g;
			return g;
		}

		static GameObject Child(Transform parent, string name) {
			GameObject g = new GameObject(name);
			// With worldPositionStays false, the new object keeps its local zero position under
			// the parent.
			if (parent != null) g.transform.SetParent(parent, false);
			return g;
		}

		static Component Add(GameObject g, Type t) {
			// Every object already has a Transform, so it is returned rather than added.
			if (t == typeof(Transform)) return g.transform;
			return g.GetComponent(t) ?? g.AddComponent(t);
		}

		void Fill(Component c, int depth) {
			if (Ours(c.GetType())) Fill(c, c, depth);
		}

		/// Fills the inspector fields of c, or of a serializable object o inside it.
		void Fill(object o, Component c, int depth) {
			Dictionary<string, string> values;
			// values stays null for a component whose entry had no braces.
			own.TryGetValue(c, out values);
			// Also fills fields declared in game base classes, looking them up by the declaring
			// class's name. That is how "State.eventList" and "TutorialsBase.controller" reach
			// every subclass.
			for (Type t = o.GetType(); t != null && t.Assembly == game; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Follows Unity's serialization rule: public or [SerializeField], not readonly
					// and not [NonSerialized].
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					string spec = null;
					// Brace values apply only to the component's own fields, not to nested
					// serializable objects; otherwise the Fields table supplies the spec.
					if (o != c || values == null || !values.TryGetValue(f.Name, out spec)) Fields.TryGetValue(t.Name + "." + f.Name, out spec);
					// Hidden fields are left alone unless a spec names them.
					if (spec == null && f.IsDefined(typeof(HideInInspector), false)) continue;
					FillField(o, c, f, spec, depth);
				}
			}
		}

		void FillField(object o, Component c, FieldInfo f, string spec, int depth) {
			Type ft = f.FieldType;
			object v = f.GetValue(o);
			// The element type for arrays and List<T>, or null for anything else.
			Type et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
			// A quoted spec always overwrites, whatever the field already holds.
			if (spec != null && spec.StartsWith("'")) {
				f.SetValue(o, Value(ft, spec.Substring(1)));
			} else if (typeof(UnityEngine.Object).IsAssignableFrom(ft)) {
				// Only a missing or destroyed reference is replaced; anything already set stays.
				if (!(v as UnityEngine.Object)) f.SetValue(o, Make(c, f.Name, ft, spec, depth));
			} else if (et != null && typeof(UnityEngine.Object).IsAssignableFrom(et)) {
				// A collection that already has items is kept as it is.
				if (v != null && ((System.Collections.ICollection)v).Count > 0) return;
				int n = spec != null && spec.StartsWith("@") ? 1 : 0;
				// Any comma part starting with a digit sets the count, and an "@" link alone means
				// one item. For example, "9,UISprite,UIButtonSoundGobal,item#Slot" makes nine
				// items.
				if (spec != null) foreach (string p in spec.Split(',')) if (char.IsDigit(p[0])) n = int.Parse(p);
				// Unsized: every object here carrying the element's type (or the one the spec names).
				Type carried = spec == null ? (Ours(et) ? et : null) : n == 0 && char.IsLetter(spec[0]) ? TypeNamed(spec) : null;
				List<object> items = new List<object>();
				foreach (Component p in placed) if (carried != null && carried.IsInstanceOfType(p)) items.Add(et == typeof(GameObject) ? (object)p.gameObject : p);
				string named = Array.Find(spec == null ? new string[0] : spec.Split(','), p => p.Contains("#"));
				// Item names use the '#' part counted from 1 ("item1Slot" to "item9Slot"), else
				// the field name counted from 0 ("rewards0"). Make skips the count and '#' parts
				// when it reads types.
				for (int i = 0; i < n; i++) items.Add(Make(c, named == null ? f.Name + i : named.Replace("#", (i + 1).ToString()), et, spec, depth));
				Array a = Array.CreateInstance(et, items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				// A List<T> is built from the array through its collection constructor.
				f.SetValue(o, ft.IsArray ? a : Activator.CreateInstance(ft, a));
			} else if (v == null && ft == typeof(string)) {
				// Null strings become "", and null non-object collections become empty.
				f.SetValue(o, "");
			} else if (v == null && et != null) {
				f.SetValue(o, ft.IsArray ? Array.CreateInstance(et, 0) : Activator.CreateInstance(ft));
			} else if (v == null && ft.IsDefined(typeof(SerializableAttribute), false) && ft.Assembly == game) {
				// A null [Serializable] game class gets a new instance, filled against the same
				// component, so only the Fields table applies inside it.
				v = Activator.CreateInstance(ft);
				Fill(v, c, depth);
				f.SetValue(o, v);
			}
		}

		/// The placeholder for a reference of this type, or the object the spec links to.
		object Make(Component owner, string name, Type type, string spec, int depth) {
			bool isGo = type == typeof(GameObject);
			// Non-component assets (materials, clips, textures) load from Resources by field name,
			// without any spec.
			if (!isGo && !typeof(Component).IsAssignableFrom(type)) return Resources.Load(name, type);
			if (spec != null && spec.StartsWith("@")) {
				return Ref(type, spec.Substring(1));
			}
			bool prefab = false, inactive = false;
			List<Type> extra = new List<Type>();
			if (spec != null) {
				foreach (string raw in spec.Split(',')) {
					string p = raw.Trim();
					// '*' and '~' may be combined as "*~" to make an inactive prefab. Counts and
					// '#' names are skipped; every other part names a type to add.
					if (p.StartsWith("*")) { prefab = true; p = p.Substring(1); }
					if (p.StartsWith("~")) { inactive = true; p = p.Substring(1); }
					if (p.Length > 0 && !char.IsDigit(p[0]) && !p.Contains("#")) extra.Add(TypeNamed(p));
				}
			}
			// A script the scene holds is the one meant; widgets are each their own.
			if (!isGo && !prefab && extra.Count == 0 && !typeof(UIWidget).IsAssignableFrom(type) && type != typeof(UIPanel) && type != typeof(UIGrid)) {
				foreach (Component c in placed) if (c != owner && type.IsInstanceOfType(c)) return c;
			}
			// Abstract and interface types, and controller scripts not found above, stay null
			// unless the spec adds types; a controller from another scene is therefore never stood
			// in for.
			if (!isGo && (type.IsAbstract || type.IsInterface || Controllers.Contains(type)) && extra.Count == 0) return null;
			string also;
			// A Fields entry keyed by a bare class name adds its types to every placeholder of
			// that class, e.g. each UISwitcherBg also gets a MeshFilter and MeshRenderer.
			if (Fields.TryGetValue(type.Name, out also)) foreach (string t in also.Split(',')) extra.Add(TypeNamed(t));
			GameObject g;
			Builder inner = this;
			if (prefab) {
				g = Engine.NewPrefab(name);
				// A prefab placeholder gets a fresh builder with empty objects and placed lists,
				// so inside it links resolve against the placeholder only.
				inner = new Builder(g);
				inner.nest = nest + 1;
			} else {
				// A plain placeholder is a child of its owner, named after the field.
				g = Child(owner.transform, name);
			}
			List<Component> added = new List<Component>();
			// An abstract type cannot be added, so its placeholder holds only the extra types; a
			// GameObject field with no extras gets a bare object.
			if (!isGo && !type.IsAbstract) added.Add(Add(g, type));
			foreach (Type t in extra) added.Add(Add(g, t));
			if (inactive) g.SetActive(false);
			// A placeholder's own references are filled, theirs not; a prefab's like a scene's, to a few levels.
			if (prefab ? nest < 3 : depth < 1) foreach (Component c in added) inner.Fill(c, prefab ? 0 : depth + 1);
			else foreach (Component c in added) FillArt(c);
			// For an abstract type this finds the first added component that derives from it.
			return isGo ? (object)g : g.GetComponent(type);
		}

		/// Art (materials, textures, sounds) gets its blank placeholder at any depth.
		static void FillArt(Component c) {
			// Only public fields are checked here, and only Unity assets that are neither
			// components nor GameObjects and are still unset.
			for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && !typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(GameObject) && !(f.GetValue(c) as UnityEngine.Object))
						f.SetValue(c, Resources.Load(f.Name, f.FieldType));
		}

		/// The object at path (see Link), or its component of that type.
		object Ref(Type type, string path) {
			GameObject target = Link(path);
			// Returns the object itself for GameObject fields, otherwise its component of the
			// asked type.
			return type == typeof(GameObject) ? (object)target : target.GetComponent(type);
		}

		GameObject Link(string path) {
			GameObject g;
			// This builder's own paths come first, so inside a prefab "" is its root and
			// "throwTransform" is its child.
			if (objects.TryGetValue(path, out g)) return g;
			if (path.StartsWith("=")) {
				// Built from Prefabs on first use and then reused from templates, so every
				// "@=pauseUI" link shares one object.
				if (!templates.TryGetValue(path, out g)) templates[path] = g = Prefab(path.Substring(1), Prefabs[path]);
				return g;
			}
			// Next comes an object in the loaded scene by name or path, then a registered prefab
			// such as "Zombies/police".
			return GameObject.Find(path) ?? Resources.Load(path) as GameObject;
		}
	}
}
