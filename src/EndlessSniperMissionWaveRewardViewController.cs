/*
 * Fills one reward row of the mission screen: updateData writes the wave number, the Resource's
 * cash and gold, and the experience into four labels.
 */
using UnityEngine;

public class EndlessSniperMissionWaveRewardViewController : MonoBehaviour
{
	void Start() 
	{
	}
	
	void Update() 
	{
	}

	#region UI
	public UILabel waveLabel;
	public UILabel cashLabel;
	public UILabel goldLabel;
	public UILabel expLabel;


	public void updateData(int wave, Resource resource, int exp)
	{
		waveLabel.text = wave.ToString();
		cashLabel.text = resource.cash.ToString();
		goldLabel.text = resource.gold.ToString();
		expLabel.text = exp.ToString();
	}
	#endregion
}
