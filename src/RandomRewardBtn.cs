/*
 * One face-down card of the mission result's flip round. Its name ends in its 2-digit card number
 * counted from 1 ("Btn03"); a tap hands it to the ScoreController, which turns it over.
 */
using UnityEngine;

public class RandomRewardBtn : MonoBehaviour {
	void OnClick(){
		FindObjectOfType<ScoreController>().OnClickSureAtRandomReward(this);
	}
}
