using System;

/// <summary>
/// Marks a state class of the endless sniper state machine with the state it stands for; the one
/// marked isStart is entered first.
/// </summary>
public class FSMStateAttribute : Attribute {
	public EndlessSniperSFSMState state;
	public bool isStart;
}
