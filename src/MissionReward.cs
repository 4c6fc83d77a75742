/*
 * Holds the results of one finished mission and grades it by HP lost; a failed mission is always
 * rank D, whatever the HP loss.
 */
using UnityEngine;

public class MissionReward
{
	public enum Rank
	{
		S,A,B,C,D
	}
	public int wave;
	public bool isSuccess;
	public int exp;
	public Resource resource;
	public Resource endlessResource;
	public int time;
	public int kills;
	public int headshots;
	public int lostHP;
	public int headshotCash;
	public StaticMissionContent.Mission mission;
	
	/// <summary>
	/// Example: on success, lostHP 0 or less gives S, 40 gives A, 41 gives B, 81 gives C.
	/// </summary>
	public Rank rank {
		get {
			if (!isSuccess) {
				return Rank.D;
			}
			if (lostHP <= 0) {
				return Rank.S;
			}
			if (lostHP <= 40) {
				return Rank.A;
			}
			if (lostHP <= 80) {
				return Rank.B;
			}
			return Rank.C;
		}
	}
}
