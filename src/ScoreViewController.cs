/*
 * Fills the score screen labels once, at Start, from the assigned SFSM_Sniper_Zombie's counters
 * and the player's level in GameSetting; later changes are not shown.
 */
using UnityEngine;

public class ScoreViewController : MonoBehaviour {
	
	public UILabel killLabel;
	public UILabel headShotsLabel;
	public UILabel cashRewardsLabel;
	public UILabel levelLabel;
	public UILabel judgeLabel;
	
	[HideInInspector]
	public SFSM_Sniper_Zombie mSFSM_Sniper_Zombie;
	
	// Use this for initialization
	void Start () {
		if(mSFSM_Sniper_Zombie != null)
		{
			killLabel.text = mSFSM_Sniper_Zombie.killZombieNum+"";
			
			// Whole-number percent, truncated: 7 head shots out of 9 shots gives 700/9 = 77%. The
			// guard avoids dividing by zero when no shot was fired.
			if(mSFSM_Sniper_Zombie.totalShotsNum > 0)
				headShotsLabel.text = (mSFSM_Sniper_Zombie.headShotsNum * 100 / mSFSM_Sniper_Zombie.totalShotsNum) + "%";
			else
				headShotsLabel.text = "0";
			
			cashRewardsLabel.text = mSFSM_Sniper_Zombie.cashRewards+"";
			levelLabel.text = GameSetting.GetInstance().playerConfiguration.GetLevel()+"";
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
