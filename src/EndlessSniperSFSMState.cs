/// <summary>
/// Keys for the endless sniper state classes: PLAY is entered first, PAUSE while time is stopped,
/// and GAME_FAIL once the run is over.
/// </summary>
public enum EndlessSniperSFSMState : int{
	PLAY,
	PAUSE,
	GAME_FAIL
}
