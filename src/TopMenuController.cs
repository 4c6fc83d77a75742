/*
 * Fills the cash, gold and level labels once at Start from the player configuration cached then,
 * and goes back a level on OnBack.
 */
using UnityEngine;

public class TopMenuController : MonoBehaviour {
	private PlayerConfiguration playerConfiguration;
	public UILabel cashLabel;
	public UILabel goldLabel;
	public UILabel levelLabel;
	// Use this for initialization
	void Start () {
		playerConfiguration = GameSetting.GetInstance().playerConfiguration;
		updateUIContent();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnBack() {
		Debug.Log("TopMenuController OnBack");
		LevelController.GetInstance().backLastLevel();
	}
	
	private void updateUIContent()
	{
		cashLabel.text = playerConfiguration.cash.ToString();
		goldLabel.text = playerConfiguration.gold.ToString();
		levelLabel.text = playerConfiguration.GetLevel().ToString();
	}
}
