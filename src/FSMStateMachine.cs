/*
 * Holds one current state and switches between states: the old state exits, the new one becomes
 * current and then enters, so an enter that changes state again leaves the machine in that later
 * state. Changing to the state already current exits and enters it again.
 */
using UnityEngine;

public class FSMStateMachine {
	public FSMBaseState currentState;

	public void changeToNextState(FSMBaseState nextState) {
		if(currentState != null) {
			currentState.DoExit();
		}
		currentState = nextState;
		nextState.DoEnter();
	}

	public void FSMUpdate() {
		if(currentState != null) {
			currentState.DoExecute();
		}
	}
}
