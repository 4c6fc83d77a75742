/*
 * What the pause window reports back: continue, exit and the settings changed while paused.
 */
public interface IPauseCallback {
	void OnContinue();
	void OnExit();
	void OnUpdateSensitivity(float val);
	void OnUpdateMusicState(bool isOn);
	void OnUpdateSoundState(bool isOn);
	void OnUpdateLeftHandAimState(bool isOn);
}
