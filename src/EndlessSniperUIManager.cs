using UnityEngine;

/// <summary>
/// The endless sniper HUD, twin of SnipUIManager: health and armour bars, ammo, the wave and the
/// kills left in it, hurt, bite and headshot effects, the reload and scope views and the best-wave
/// popup. Its buttons (UIButtonMessage) call the public methods at the end, which pass on to the
/// controller. The screen's blood splash sits on this object too.
/// </summary>
[RequireComponent(typeof(SplashBloodController))]
public class EndlessSniperUIManager : MonoBehaviour {

	public EndlessSniperController endlessSniperController;

	public UISlider healthSlider;
	public UISlider proofSlider;
	public GameObject healthGameObject;
	public GameObject proofGameObject;

	public UILabel waveLabel;
	public UILabel killNumLabel;

	public UISprite weaponSprite;
	public UILabel ammoLabel;
	public UILabel ammo2Label;
	public UILabel hasGoldenClipSign;

	/// <summary>
	/// Template of the wave warning, copied beside itself for each warning.
	/// </summary>
	public MissionWarningWord warningWordOriginal;
	/// <summary>
	/// Template of the best-wave reward popup, copied beside itself.
	/// </summary>
	public EndlessSniperBestWaveViewController bestWaveOriginal;

	public HurtDirectorController hurtDirectorController;
	public HeadShotUIController headShotUIController;
	public DogBitController dogBitController;
	public EndlessSniperReloadViewController reloadViewController;
	public EndlessSniperScopeViewController scopeViewController;

	/// <summary>
	/// Hidden when the player dies.
	/// </summary>
	public GameObject[] hideUIs;

	public bool showLuckAmmo {
		get {
			return endlessSniperController.showLuckAmmo;
		}
	}

	public void OnChangeWeapon(string name) {
		weaponSprite.spriteName = name;
		scopeViewController.activeGun(name);
	}

	public void showWarningWord(string word) {
		MissionWarningWord warningWord = Instantiate(warningWordOriginal) as MissionWarningWord;
		warningWord.transform.parent = warningWordOriginal.transform.parent;
		warningWord.transform.localPosition = new Vector3(0f, 0f, 0f);
		warningWord.transform.localScale = new Vector3(1f, 1f, 1f);
		warningWord.gameObject.SetActive(true);
		warningWord.SetWord(word);
	}

	public void OnReloadUI(float duration) {
		reloadViewController.startReload(duration);
	}

	public void OnUpdateHp(float healthRate, float proofRate) {
		healthSlider.sliderValue = healthRate;
		proofSlider.sliderValue = proofRate;
		// A negative armour rate means no armour: its bar is hidden and the health bar takes its
		// place.
		if(proofRate < 0) {
			proofGameObject.SetActive(false);
			healthGameObject.transform.localPosition = new Vector3(healthGameObject.transform.localPosition.x, -30, 0);
		}
	}

	public void GotHurt(float angle) {
		hurtDirectorController.GotHurt(angle);
	}

	public void OnHurt(int hp) {
		GetComponent<HurtFadeController>().startHurt(hp);
	}

	public void hideEndlessSniper() {
		foreach(GameObject ui in hideUIs) {
			ui.SetActive(false);
		}
	}

	public void OnUpdateAmmo(int ammo, int max, bool isInfinity, bool hasGoldenClip) {
		// The reserve is shown up to 999; a golden clip shows its sign instead of the reserve.
		if(max > 999) {
			max = 999;
		}
		if(isInfinity) {
			ammoLabel.text = "=";
			ammo2Label.text = string.Empty;
		} else {
			ammoLabel.text = ammo + "/";
			ammo2Label.text = hasGoldenClip ? string.Empty : max.ToString();
		}
		hasGoldenClipSign.gameObject.SetActive(hasGoldenClip && !isInfinity);
	}

	public void updateWave(int wave) {
		waveLabel.text = "wave " + wave;
	}

	public void ShowBit() {
		dogBitController.ShowBit();
	}

	public void ShowHeadShot(int gold) {
		headShotUIController.ShowHeadShot(gold);
	}

	/// <summary>
	/// Opens the reward popup and pauses the game until it is closed.
	/// </summary>
	public void ShowBestWave(int wave, Resource resource, int exp) {
		EndlessSniperBestWaveViewController bestWave = Instantiate(bestWaveOriginal) as EndlessSniperBestWaveViewController;
		bestWave.transform.parent = bestWaveOriginal.transform.parent;
		bestWave.transform.localPosition = new Vector3(0f, 0f, 0f);
		bestWave.transform.localScale = new Vector3(1f, 1f, 1f);
		bestWave.endlessSniperUIManager = this;
		bestWave.wave = wave;
		bestWave.resource = resource;
		bestWave.exp = exp;
		bestWave.gameObject.SetActive(true);
		bestWave.updateData();
		endlessSniperController.OnPause();
	}

	public void OnBestWaveClose() {
		endlessSniperController.OnContinue();
	}

	/// <summary>
	/// left of total zombies remain in this wave, e.g. "3/10".
	/// </summary>
	public void OnUpdateKillNumWithNoAnim(int left, int total) {
		killNumLabel.text = left + "/" + total;
	}

	public void OnUpdateKillNum(int left, int total) {
		OnUpdateKillNumWithNoAnim(left, total);
		TweenScale tweenScale = killNumLabel.gameObject.AddComponent<TweenScale>();
		tweenScale.duration = 0.3f;
		tweenScale.from = new Vector3(15f, 15f, 1f);
		tweenScale.to = new Vector3(10, 10, 1);
	}
}
