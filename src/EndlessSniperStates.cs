/*
 * The three states of EndlessSniperSFSM, each registered through its FSMState attribute. Play
 * keeps the HUD wave number current and deals burn damage while the player burns. Pause forwards
 * pause and resume to the item controller and the Story object. GameFail shows the fail effect and
 * tells the story the game exited.
 */
using UnityEngine;

[FSMState(state = EndlessSniperSFSMState.PLAY, isStart = true)]
public class EndlessSniperPlayState : FSMBaseState {
	/// <summary>
	/// Seconds until the next burn tick; set to -1 while not burning, so the first frame on fire
	/// deals damage at once and later ticks follow every second.
	/// </summary>
	private float burnTime;
	override public void Enter() {
		burnTime = 1;
	}
	override public FSMBaseState UpdateState() {
		FPSPlayer fpsPlayer = fsm.userPlayer;
		EndlessSniperController sniperController = fpsPlayer.GetComponent<EndlessSniperController>();
		sniperController.OnUpdateWave(fsm.zombieWave);
		if(fpsPlayer.OnBurning()) {
			burnTime -= Time.deltaTime;
			if(burnTime < 0) {
				// A null source means burn damage shows no direction indicator.
				sniperController.ApplyDamage(new Damage(20, null));
				// The burn feedback plays at most once every 2 seconds.
				if(sniperController.canGetBurnSound()) {
					((EndlessSniperController)fpsPlayer.itemController).ShowBit();
					if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
						AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("audio/player_burned", typeof(AudioClip)), Camera.main.transform.position);	
					}
				}
				burnTime = 1;
			}
		} else {
			burnTime = -1;
		}
		return null;
	}
	override public void Leave() {
		
	}
}

[FSMState(state = EndlessSniperSFSMState.PAUSE)] 
public class EndlessSniperPauseState : FSMBaseState {
	override public void Enter() {
		if(fsm.userPlayer.currentItemCtrl != null) {
			fsm.userPlayer.currentItemCtrl.OnPause();
		}
		AbstractMonoStory story = GameObject.Find("Story").GetComponent<AbstractMonoStory>();
		if(story != null) {
			story.OnGamePause();
		}
	}
	override public FSMBaseState UpdateState() {
		return null;
	}
	override public void Leave() {
		if(fsm.userPlayer.currentItemCtrl != null) {
			fsm.userPlayer.currentItemCtrl.OnContinue();
		}
		AbstractMonoStory story = GameObject.Find("Story").GetComponent<AbstractMonoStory>();
		if(story != null) {
			story.OnGameContinue();
		}
	}
}

[FSMState(state = EndlessSniperSFSMState.GAME_FAIL)]
public class EndlessSniperGameFailState : FSMBaseState {
	override public void Enter() {
		EndlessSniperController itemCtrl = (EndlessSniperController)fsm.userPlayer.itemController;
		itemCtrl.ShowFailEffect();
		AbstractMonoStory story = GameObject.Find("Story").GetComponent<AbstractMonoStory>();
		if(story != null) {
			story.OnGameExit();
		}
	}
	override public FSMBaseState UpdateState() {
		return null;
	}
	override public void Leave() {
		
	}
}
