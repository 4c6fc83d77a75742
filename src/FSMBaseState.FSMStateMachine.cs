/*
 * A base state that holds its state machine and has empty enter, execute and exit hooks for
 * subclasses to override.
 */
using UnityEngine;

public partial class FSMBaseState {
	public FSMStateMachine stateMachine;
	public FSMBaseState(FSMStateMachine stateMachine) {
		this.stateMachine = stateMachine;
	}

	public virtual void DoEnter() {}

	public virtual void DoExecute() {}

	public virtual void DoExit() {}
}
