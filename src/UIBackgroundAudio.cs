/*
 * Plays menu music and button sounds across scene loads. Each frame, the source is started if it
 * has stopped while music is on, and stopped if music is off. When the loading scene arrives, the
 * volume fades to 0 over 0.5 seconds and the object is destroyed. The button methods check the
 * separate sound setting.
 */
using UnityEngine;

public class UIBackgroundAudio : MonoBehaviour {
	public AudioClip btn1;
	public AudioClip btn2;
	public AudioClip back;
	public AudioSource audioSource;
	// Use this for initialization
	void Start () {
		// Survives scene loads. UIBackgroundAudioController finds it by name so a second copy is
		// not made.
		DontDestroyOnLoad(gameObject);
		audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if(audioSource != null && !audioSource.isPlaying && GameSetting.GetInstance().playerConfiguration.isMusicOn){
			audioSource.Play();
		}
		if(audioSource != null && audioSource.isPlaying && !GameSetting.GetInstance().playerConfiguration.isMusicOn){
			audioSource.Stop();
		}
	
	}

	void OnLevelWasLoaded() {
        if(Application.loadedLevelName == "loading"){
			iTween.AudioTo(gameObject,0,gameObject.GetComponent<AudioSource>().pitch,0.5f);
			Destroy(gameObject,0.5f);
		}
    }
	
	public void PlayButton1Sound(){
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
		    audio.PlayOneShot(btn1);
		}
	}
	
	public void PlayButton2Sound(){
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
		    audio.PlayOneShot(btn2);
		}
	}
	
	public void PlayButtonBackSound(){
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
		    audio.PlayOneShot(back);
		}
	}
	
}
