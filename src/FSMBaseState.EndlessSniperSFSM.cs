/*
 * The second shape of a state: the endless sniper state machine creates its states without
 * arguments, sets fsm, and calls Enter, UpdateState each frame (a non-null result is the next
 * state) and Leave.
 */
public partial class FSMBaseState {
	public EndlessSniperSFSM fsm;

	public FSMBaseState() {}

	public virtual void Enter() {}

	public virtual FSMBaseState UpdateState() {
		return null;
	}

	public virtual void Leave() {}
}
