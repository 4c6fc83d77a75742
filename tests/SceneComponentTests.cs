using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// The components scenes put on objects, built as a scene would and run frame by frame.
public class SceneComponentTests : GameTest {
	/// A named object under parent (local values as authored); components are added after parenting.
	static GameObject Go(string name, Transform parent = null, params Type[] comps) {
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent, false);
		foreach(Type t in comps) g.AddComponent(t);
		return g;
	}

	static T New<T>(Transform parent = null) where T : Component {
		GameObject g = Go(typeof(T).Name, parent);
		return g.GetComponent<T>() ?? g.AddComponent<T>();
	}

	static T Add<T>(Transform parent, float sx, float sy) where T : Component {
		T c = New<T>(parent);
		c.transform.localScale = new Vector3(sx, sy, 1);
		return c;
	}

	static void Near(float expected, float actual, float tol = 0.01f) => Assert.InRange(actual, expected - tol, expected + tol);

	[Fact]
	public void FormulasPlaceAndSizeWidgetsAndColliders() {
		// 720 units high on a 960x640 screen: w = 1080.
		Transform root = Go("UI Root", null, typeof(UIRoot)).transform;
		Transform widget = Go("widget", root).transform, anchor = Go("anchor", root).transform;
		anchor.localPosition = new Vector3(100, 50, 0);
		// The widget starts first and reads the anchor, whose own formula is worked out on demand.
		UICalcExpression w = widget.gameObject.AddComponent<UICalcExpression>();
		w.anchors = new[] { anchor };
		w.positionXExpression = "ax + aw/2";
		w.widthExpression = "(w - a0w) / 2";
		w.heightExpression = "pw/3 - 5 - 10";
		anchor.gameObject.AddComponent<UICalcExpression>().widthExpression = "w/4";
		GameObject box = Go("box", root, typeof(BoxCollider));
		box.transform.localPosition = new Vector3(-40, 0, 0);
		UICalcColliderExpression c = box.AddComponent<UICalcColliderExpression>();
		c.anchors = new[] { anchor, widget };
		c.colliderXExpression = "a1x - px";
		c.colliderYExpression = "aw - 260";
		c.colliderWidthExpression = "a1w + 2*10";
		c.colliderHeightExpression = "w/(2+1)*2";
		Engine.Step();
		Near(270, anchor.localScale.x);
		Near(235, widget.localPosition.x);
		Assert.Equal(new Vector3(405, 120, 1), widget.localScale);
		BoxCollider bc = box.GetComponent<BoxCollider>();
		Assert.Equal(new Vector3(275, 10, 0), bc.center);
		Assert.Equal(new Vector3(425, 720, 1), bc.size);
		// Formulas run every frame: the widget follows its anchor.
		anchor.localPosition = Vector3.zero;
		Engine.Step();
		Near(135, widget.localPosition.x);
		// A tab and a leading dot are read, and dotted decimals keep their point where the locale uses a comma.
		CultureInfo culture = CultureInfo.CurrentCulture;
		try {
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			c.colliderHeightExpression = "w\t* .5 + 1.5";
			c.generateStack = true;
			Engine.Step();
			Near(541.5f, bc.size.y);
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FittersSizeElementsToTheVirtualScreen() {
		// 960x640 pixels, 720 units high: the virtual screen is 1080x720.
		UIRoot uiRoot = New<UIRoot>();
		Transform root = uiRoot.transform;
		Transform fill = Add<UIScaleToFill>(root, 100, 50).transform, bigger = Add<UIScaleToFillBiger>(root, 100, 50).transform;
		Transform fit = Add<UIScaleToFit>(root, 100, 50).transform;
		UIScaleToFit inBox = Add<UIScaleToFit>(root, 100, 50);
		inBox.anchor = Add<Transform>(root, 300, 300);
		UIStretchReverse stretch = Add<UIStretchReverse>(root, 1, 1);
		stretch.style = UIStretchReverse.Style.Both;
		stretch.uiCamera = New<Camera>(root);
		UILabel label = Go("label", root, typeof(UILabel), typeof(FixLabelWidth)).GetComponent<UILabel>();
		FixMapScale map = Add<FixMapScale>(root, 1, 1);
		map.root = uiRoot;
		LoadingImageScaler image = Add<LoadingImageScaler>(root, 1, 1);
		image.root = uiRoot;
		image.bounds = new Vector2(1136, 640);
		LoadingFixDownPosition down = Add<LoadingFixDownPosition>(root, 1, 1);
		down.anchor = image.transform;
		UIPanel panel = New<UIPanel>(root);
		FixShopTablePanel shop = panel.gameObject.AddComponent<FixShopTablePanel>();
		shop.root = uiRoot;
		shop.fixedX = 80;
		FixUIMatrix matrix = Add<FixUIMatrix>(root, 1, 1);
		matrix.type = FixUIMatrix.TYPE.Both;
		matrix.XWidthRate = 0.5f; matrix.XDelta = -20;
		matrix.WWidthRate = 1; matrix.WDelta = -100;
		Engine.Step();
		Engine.Step();
		Assert.Equal(new Vector3(1440, 720, 1), fill.localScale);
		// One unit over on each axis; frame after frame it keeps covering with its own 2:1 shape.
		Assert.Equal(new Vector3(1441, 721, 1), bigger.localScale);
		Assert.Equal(new Vector3(1080, 540, 1), fit.localScale);
		Assert.Equal(new Vector3(300, 150, 1), inBox.transform.localScale);
		// The reverse stretch crosses the axes: the screen's width goes to y.
		Assert.Equal(new Vector3(720, 1080, 1), stretch.transform.localScale);
		Assert.Equal(1048, label.lineWidth);
		Near(1.125f, map.transform.localScale.x);
		Near(608.45f, image.transform.localScale.y);
		Near(-304.23f, down.transform.localPosition.y);
		Assert.Equal(new Vector4(-580, 0, 1000, 0), panel.clipRange);
		Near(520, matrix.transform.localPosition.x);
		Near(980, matrix.transform.localScale.x);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MotionHelpersTurnMoveAnimateAndExpire() {
		Transform turn = New<rotateThis>().transform, move = New<moveThis>().transform;
		GoldenBarRotation bar = New<GoldenBarRotation>();
		bar.speed = 30;
		moveThisAdvanced fall = New<moveThisAdvanced>();
		fall.translationSpeedY = 0;
		moveThisAdvanced slow = New<moveThisAdvanced>();
		slow.translationSpeedY = slow.gravity = 0;
		slow.translationSpeedX = 10; slow.dampening = 0.5f;
		destroyThisTimed gone = New<destroyThisTimed>();
		SM_destroyThisTimed smGone = New<SM_destroyThisTimed>();
		gone.destroyTime = smGone.destroyTime = 0.4f;
		GameObject hidden = Go("hidden");
		Go("child", hidden.transform);
		hidden.SetActive(false);
		activateWithDelay later = New<activateWithDelay>();
		later.activateThis = hidden; later.delay = 0.4f;
		// A flip-book of the "star" sprites, ten frames a second, once, after a one-second pause.
		UIAtlas atlas = New<UIAtlas>();
		foreach(string n in new[] { "star10", "other", "star2", "star1" }) atlas.spriteList.Add(new UIAtlas.Sprite { name = n });
		UISprite sprite = New<UISprite>();
		sprite.atlas = atlas;
		UISpriteAnimationFixed flip = sprite.gameObject.AddComponent<UISpriteAnimationFixed>();
		flip.mPrefix = "star"; flip.mFPS = 10; flip.deltaTime = 1; flip.showNow = true; flip.mLoop = false;
		Material mat = new Material();
		Animation anim = New<Animation>();
		anim.clip = new AnimationClip { name = "blink" };
		WeaponUIBlink blink = anim.gameObject.AddComponent<WeaponUIBlink>();
		blink.mats = new[] { mat };
		Engine.Step();
		blink.rate = 0.25f; blink.debug = true;
		Engine.Run(0.3f);
		Assert.True(gone != null && smGone != null && !hidden.activeSelf);
		Assert.Equal(0.25f, mat.GetFloat("_Rate"));
		Assert.True(anim.isPlaying);
		Engine.Run(0.2f);
		Assert.True(gone == null && smGone == null);
		Assert.True(hidden.activeSelf && hidden.transform.GetChild(0).gameObject.activeSelf);
		Engine.Run(0.5f);
		// Degrees (and units) per second since the first frame.
		float t = Time.time;
		Near(90 * t, Quaternion.Angle(Quaternion.identity, turn.rotation), 0.1f);
		Near(30 * t, bar.transform.eulerAngles.z, 0.1f);
		Near(t, move.position.y);
		Assert.True(fall.transform.position.y < -4);
		// A damped speed eases down over the seconds, whatever the frame rate; it does not die in a moment.
		Near((float)(10 * Math.Exp(-0.5 * t)), slow.translationSpeedX, 0.3f);
		Assert.Equal(0f, sprite.alpha);
		List<string> shown = new List<string>();
		for(int i = 0; i < 30; i++) {
			Engine.Step();
			if(sprite.alpha > 0 && !shown.Contains(sprite.spriteName)) shown.Add(sprite.spriteName);
		}
		Assert.Equal(new[] { "star1", "star2", "star10" }, shown);
		Assert.Equal(0f, sprite.alpha);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MaskLiesOverTheAnchorSetInTheInspector() {
		// No path: the assigned anchor's sprite gives the pivot, so the mask sits over it, shifted
		// from its top-left pivot by half its size.
		UISprite anchor = New<UISprite>();
		anchor.pivot = UIWidget.Pivot.TopLeft;
		anchor.transform.position = new Vector3(10, 20, 0);
		anchor.transform.localScale = new Vector3(100, 50, 1);
		MaskHelper mask = New<MaskHelper>();
		mask.anchor = anchor.gameObject;
		Engine.Step();
		Engine.Step();
		Assert.Equal(new Vector3(60, -5, 0), mask.transform.position);
		Assert.Equal(new Vector3(100, 50, 1), mask.transform.localScale);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TutorialStepEndedBeforeItsDelayedLiftLeavesTheScreenAsItWas() {
		Transform root = Go("UI Root", null, typeof(UIRoot)).transform;
		GameObject button = Go("button", root, typeof(UIButtonMessage));
		TutorialsUIController ui = Go("ui", root, typeof(UIPanel)).AddComponent<TutorialsUIController>();
		ui.uiPaths = new[] { "button" };
		ui.triggerPath = "button";
		ui.disableOriginalMessage = true;
		ui.delayInit = 1;
		Engine.Step();
		ui.ShowMaskDisappear();
		Engine.Run(2);
		Assert.Equal(0, button.layer);
		Assert.True(button.GetComponent<UIButtonMessage>().enabled);
		Assert.Single(button.GetComponents<UIButtonMessage>());
	}

	[Fact]
	public void LevelPropsClimbAndMove() {
		// The player walks through the ladder's trigger: climbing while inside, not after.
		GameObject player = Go("FPS Player", null, typeof(FPSRigidBodyWalker), typeof(CapsuleCollider), typeof(Rigidbody));
		player.tag = "Player";
		player.transform.position = new Vector3(-3, 0, 0);
		player.GetComponent<Rigidbody>().useGravity = false;
		player.GetComponent<Rigidbody>().velocity = new Vector3(2, 0, 0);
		New<BoxCollider>().isTrigger = true;
		GameObject.Find("BoxCollider").AddComponent<Ladder>().playerObj = player;
		FPSRigidBodyWalker walker = player.GetComponent<FPSRigidBodyWalker>();
		foreach(bool climbing in new[] { false, true, false }) {
			Engine.Run(climbing ? 1 : 0.6f);
			Assert.Equal(climbing, walker.climbing);
		}
		// The platform swings diagonally between its start and pointB's z; the elevator between pointB's y and its start.
		MovingPlatform platform = New<MovingPlatform>();
		platform.pointB = Go("b").transform;
		platform.pointB.position = new Vector3(0, 0, 1);
		MovingElevator elevator = New<MovingElevator>();
		elevator.pointB = Go("down").transform;
		elevator.pointB.position = new Vector3(0, -1, 0);
		platform.speed = elevator.speed = 0.05f;
		float minZ = 0, maxZ = 0, minY = 0, maxY = 0;
		for(int i = 0; i < 60; i++) {
			Engine.Step();
			Vector3 p = platform.transform.position;
			Near(-p.z, p.x, 0.001f);
			minZ = Mathf.Min(minZ, p.z); maxZ = Mathf.Max(maxZ, p.z);
			minY = Mathf.Min(minY, elevator.transform.position.y); maxY = Mathf.Max(maxY, elevator.transform.position.y);
		}
		// Each turns back on the first step past an end (steps of 0.1 here).
		Assert.InRange(maxZ, 1, 1.101f); Assert.InRange(minZ, -0.101f, 0);
		Assert.InRange(maxY, 0, 0.101f); Assert.InRange(minY, -1.101f, -1);
		Assert.Empty(Engine.Errors);
	}

	static T State<T>(GameObject npc, params BaseTrigger[] triggers) where T : BaseState {
		T s = npc.AddComponent<T>();
		s.triggers = triggers;
		return s;
	}

	[Fact]
	public void NpcSeesThePlayerTakesHitsAndDiesUnderItsTriggers() {
		Engine.SceneNames = new List<string> { "GamePanel" };
		Engine.SceneBuilder = null;
		GameObject player = Go("player");
		player.tag = "Player";
		player.transform.position = new Vector3(0, 0, -10);
		GameObject npc = Go("npc");
		LineOfSightTrigger seen = npc.AddComponent<LineOfSightTrigger>();
		NoPlayerInSightTrigger lost = npc.AddComponent<NoPlayerInSightTrigger>();
		LowHealthTrigger low = npc.AddComponent<LowHealthTrigger>();
		HighHealthTrigger high = npc.AddComponent<HighHealthTrigger>();
		low.healthThreshold = 0;
		IdleState idle = State<IdleState>(npc, seen), alert = State<IdleState>(npc, lost);
		State<GotHitState>(npc, low, high);
		DeadState dead = State<DeadState>(npc);
		seen.transitionState = alert;
		lost.transitionState = high.transitionState = idle;
		low.transitionState = dead;
		AIBehaviors fsm = npc.AddComponent<AIBehaviors>();
		fsm.initialState = idle;
		NpcAI ai = npc.AddComponent<NpcAI>();
		// The protect story hears of the death and goes back to the menu three seconds later.
		GameObject story = Go("story", null, typeof(Protect_Somewhere_Story));
		ai.listener = story;
		ai.methodName = "OnNpcDie";
		Engine.Run(0.2f);
		Assert.Same(idle, fsm.currentState);
		// Seen in front (the sight spans 180 degrees ahead), lost behind.
		foreach(float z in new[] { 10f, -10f }) {
			player.transform.position = new Vector3(0, 0, z);
			Engine.Step();
			Assert.Same(z > 0 ? alert : idle, fsm.currentState);
		}
		story.SendMessage("OnProtectAttack", new AIBehaviors_AttackData { target = npc, damage = 30 });
		Assert.IsType<GotHitState>(fsm.currentState);
		Engine.Step();
		Assert.Same(idle, fsm.currentState);
		story.SendMessage("OnProtectAttack", new AIBehaviors_AttackData { target = npc, damage = 80 });
		Engine.Step();
		Assert.Same(dead, fsm.currentState);
		ai.OnAttack(10);
		Assert.Same(dead, fsm.currentState);
		Engine.Run(3.1f);
		Assert.Equal("GamePanel", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MenuMusicStaysOneAndButtonsAnswerPressesAndLongPresses() {
		// The host's menu scenes each hold a controller that makes the music unless it exists.
		Scenes.Register();
		GameObject music = null;
		foreach(string scene in new[] { "Equip", "shop", "Equip" }) {
			Application.LoadLevel(scene);
			Engine.Run(0.1f);
			Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(UIBackgroundAudio)));
			music = music ?? GameObject.Find("UIBackgroundAudio");
			Assert.Same(music, GameObject.Find("UIBackgroundAudio"));
		}
		Engine.Errors.Clear();
		// A tapped button plays its sound through the music object.
		New<UIButtonSoundGobal>().messageName = "PlayButton1Sound";
		GameObject.Find("UIButtonSoundGobal").SendMessage("OnClick");
		// A short press clicks; a press held over two seconds sends the long-press message and drops the click.
		Recorder rec = New<Recorder>();
		GameObject btn = Go("btn", null, typeof(UIButtonMessage), typeof(UIButtonLongPressMessage));
		UIButtonMessage msg = btn.GetComponent<UIButtonMessage>();
		msg.target = rec.gameObject; msg.functionName = "Tap";
		UIButtonLongPressMessage lp = btn.GetComponent<UIButtonLongPressMessage>();
		lp.target = rec.gameObject; lp.functionName = "Hold";
		foreach(float held in new[] { 1f, 2.2f }) {
			Engine.Step();
			btn.SendMessage("OnPress", true);
			Engine.Run(held);
			btn.SendMessage("OnPress", false);
			btn.SendMessage("OnClick");
		}
		Engine.Run(3);
		Assert.Equal(new[] { "Tap btn", "Hold btn" }, rec.calls);
		// The press state shows its sprite while held; the switch also greys its label, and keeps name2 after a tap.
		UIButtonPressState press = New<UIButtonPressState>();
		UIButtonSwitchState sw = New<UIButtonSwitchState>();
		press.background = press.gameObject.AddComponent<UISprite>();
		sw.background = sw.gameObject.AddComponent<UISprite>();
		press.background.spriteName = sw.background.spriteName = "up";
		press.name = sw.name = "down";
		sw.name2 = "on"; sw.grayColor = Color.gray;
		sw.label = New<UILabel>();
		sw.otherLabel = New<UILabel>();
		foreach(bool down in new[] { true, false }) {
			press.SendMessage("OnPress", down);
			sw.SendMessage("OnPress", down);
			Assert.Equal(down ? "down" : "up", press.background.spriteName);
			Assert.Equal(down ? "down" : "up", sw.background.spriteName);
			Assert.Equal(down ? Color.gray : Color.white, sw.label.color);
		}
		sw.SendMessage("OnClick");
		Assert.Equal("on", sw.background.spriteName);
		Assert.Equal(Color.gray, sw.label.color);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AdsShowAfterTheirDelayVideosRewardAndPaymentsAnswer() {
		// As FirstLoad holds them: the callback holders and the ad manager, kept across scenes.
		GameObject holder = Go("AdVedioCallBack", null, typeof(AdVedioCallBack));
		Go("AdMangager", holder.transform, typeof(AdMangager)).GetComponent<AdMangager>().selectMissondelaytime = 2;
		Go("AdPayCallback", null, typeof(AdPayCallback));
		Recorder host = New<Recorder>();
		// The interstitial waits its delay in real time, so a paused game shows it too.
		Time.timeScale = 0;
		host.StartCoroutine(AdTool.ShowAdAndVideoDelay(AdTool.AdShowType.TableScreenAd01, AdMangager.Instance.selectMissondelaytime, () => host.calls.Add("shown")));
		Engine.Run(1.9f);
		Assert.Empty(host.calls);
		Engine.Run(0.2f);
		Assert.Equal(new[] { "shown" }, host.calls);
		// A rewarded video pays once the SDK reports it watched, a frame later.
		AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd05, () => host.calls.Add("reward"));
		Assert.Single(host.calls);
		Engine.Run(0.1f);
		Assert.Equal(new[] { "shown", "reward" }, host.calls);
		// Payments answer unpaid; only a paid answer reaches the goods and marks the player as paying.
		foreach(bool paid in new[] { false, true }) {
			System.Func<string, string> unpaid = SwiftSDK.payAnswer;
			if(paid) SwiftSDK.payAnswer = payId => "1," + payId;
			try {
				PaymentTool.PurchaseProduct(0, "", id => host.calls.Add("paid " + id), () => host.calls.Add("unpaid"));
				Engine.Run(0.1f);
			} finally {
				SwiftSDK.payAnswer = unpaid;
			}
			Assert.Equal(paid ? "paid " + MyTool.PayId[0] : "unpaid", host.calls.Last());
			Assert.Equal(paid, PlayerPrefs.HasKey("IsPrice"));
		}
		Assert.Equal("true", PlayerPrefs.GetString("IsPrice"));
		Assert.Empty(Engine.Errors);
	}

	/// Records the button messages it gets.
	public class Recorder : MonoBehaviour {
		public List<string> calls = new List<string>();
		public void Tap(GameObject from) { calls.Add("Tap " + from.name); }
		public void Hold(GameObject from) { calls.Add("Hold " + from.name); }
	}
}
