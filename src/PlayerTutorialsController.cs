/*
 * Decides at start whether a tutorial should run and loads the matching tutorial prefab from
 * Resources under parent, giving it a reference back to this controller. While a tutorial is up,
 * every other NGUI camera has its event mask cleared so that only this controller's own camera
 * takes input; enableEventMask undoes that. OnStateOver saves the next step to the player
 * configuration so that a later launch resumes from there.
 */
using UnityEngine;
using System.Collections;

public class PlayerTutorialsController : MonoBehaviour {
	
	public Transform parent;
	public int debugIndex;
	public UICamera selfCamera;
	public bool isEndlessSniper;
	public bool isJalranoMode;
	public bool shouldLordJalranoForce;
	
	// Use this for initialization
	void Start () {
		// Forcing turns a Jalrano state of 0 into 2, which lies inside the 1..3 range that the check
		// below keeps active.
		if(shouldLordJalranoForce && GameSetting.GetInstance().playerConfiguration.jalranoTutorialsState == 0){
			GameSetting.GetInstance().playerConfiguration.jalranoTutorialsState = 2;
		}
		// The object turns itself off here if four things hold: the main state is outside 1..48,
		// no debug index is set, endless mode is off or scope mode is already known, and Jalrano is
		// not active or its state is outside 1..3. For example, tutorialsState 49 with
		// jalranoTutorialsState 0 deactivates it.
		if(GameSetting.GetInstance().playerConfiguration.tutorialsState <= 0 ||
			GameSetting.GetInstance().playerConfiguration.tutorialsState > 48){
			if(debugIndex <= 0){
				if(!isEndlessSniper ||GameSetting.GetInstance().playerConfiguration.isNotNewToScopeMode){
					if(!GameSetting.GetInstance().isJalrano ||
						GameSetting.GetInstance().playerConfiguration.jalranoTutorialsState <= 0 ||
						GameSetting.GetInstance().playerConfiguration.jalranoTutorialsState > 3){
						this.gameObject.SetActive(false);
						return;
					}
				}
			}
		}
		
		// Sources are tried in priority order: debug index, endless scope intro, saved main step,
		// then Jalrano.
		if(debugIndex > 0){	
			loadTutorialsState(debugIndex, 0);	
		}else if(isEndlessSniper){
			if(!GameSetting.GetInstance().playerConfiguration.isNotNewToScopeMode){
				loadTutorialsState(1, 0);
			}else{
				this.gameObject.SetActive(false);
				return;
			}
		}else if(!GameSetting.GetInstance().isTutorialsOver){
			loadTutorialsState(GameSetting.GetInstance().playerConfiguration.tutorialsState, 0);
		}else if(isJalranoMode){
			ShowJalrano();
		}
		
		// The first child must carry the UICamera that stays interactive.
		selfCamera = transform.GetChild(0).GetComponent<UICamera>();
		Camera[] cams = Camera.allCameras;
		foreach(Camera c in cams){
			UICamera uiCam = c.GetComponent<UICamera>();
			if(uiCam != null && uiCam != selfCamera){
				// A mask of 0 stops these cameras receiving events, so taps reach only the
				// tutorial UI.
				uiCam.eventReceiverMask = 0;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Saving state + 1 makes the next load start after the finished step; endless mode saves
	/// nothing.
	/// </summary>
	public void OnStateOver(int state){
		if(!isEndlessSniper && !isJalranoMode){
			GameSetting.GetInstance().playerConfiguration.tutorialsState = state + 1;
			GameSetting.GetInstance().save();
			Debug.Log("OnStateOver:"+state);	
		}
		if(!isEndlessSniper && isJalranoMode){
			GameSetting.GetInstance().playerConfiguration.jalranoTutorialsState = state + 1;
			GameSetting.GetInstance().save();
		}
	}

	IEnumerator loadTutorialsStateDelay(int state, float delay){
		yield return new WaitForSeconds(delay);
		string path = "Tutorials/Tutorials_"+state;
		if(isEndlessSniper){
			path = "Tutorials/Tutorials_Endless_"+state;	
		}
		// Jalrano mode overrides the endless path when both flags are set.
		if(isJalranoMode){
			path = "Tutorials/Jalrano_Tutorials_"+state;
		}
		GameObject go = Instantiate(Resources.Load(path)) as GameObject;
		go.transform.parent = parent;
		go.transform.localScale = new Vector3(1, 1, 1);
		go.transform.localPosition = new Vector3(0, 0, 0);
		// Each tutorial prefab root needs a TutorialsBase component, or this line throws.
		go.GetComponent<TutorialsBase>().playerTutorialsController = this;		
	}

	public void loadTutorialsState(int state, float delay){
		StartCoroutine(loadTutorialsStateDelay(state, delay));
	}
	
	public void enableEventMask(){
		Camera[] cams = Camera.allCameras;
		foreach(Camera c in cams){
			UICamera uiCam = c.GetComponent<UICamera>();
			if(uiCam != null && uiCam != selfCamera){
				// Gives the other cameras back the NGUI layer and silences this controller's own
				// camera.
				uiCam.eventReceiverMask = 1 << LayerMask.NameToLayer("NGUI");
				uiCam.allowMultiTouch = true;
			}
		}
		selfCamera.eventReceiverMask = 0;
	}

	public void ShowJalrano(){
		// Setting the flag makes OnStateOver save to the Jalrano state from now on.
		isJalranoMode = true;
		int jalranoTutorialState = GameSetting.GetInstance().playerConfiguration.jalranoTutorialsState;
		string path = "Tutorials/Jalrano_Tutorials_"+jalranoTutorialState;
		
		GameObject go = Instantiate(Resources.Load(path)) as GameObject;
		go.transform.parent = parent;
		go.transform.localScale = new Vector3(1, 1, 1);
		go.transform.localPosition = new Vector3(0, 0, 0);
		go.GetComponent<TutorialsBase>().playerTutorialsController = this;
	}
	
}
