/*
 * Base of a story object that is told when the game pauses, continues or exits.
 */
using UnityEngine;

public abstract class AbstractMonoStory : MonoBehaviour {
	public virtual void OnGamePause() {
	}

	public virtual void OnGameContinue() {
	}

	public virtual void OnGameExit() {
	}
}
