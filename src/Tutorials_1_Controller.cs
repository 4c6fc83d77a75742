/*
 * Takes step 1 through two messages. The first mask release replaces text m1 with m2; the second
 * marks state 1 over, loads state 2 with no delay and destroys this object.
 */
using UnityEngine;

public class Tutorials_1_Controller : TutorialsBase {
	public int step;
	// Use this for initialization
	void Start () {
		controller.eventObject = this.gameObject;
		controller.ShowMMAndWord(GameSetting.GetInstance().wordManager.GetWord("m1"));
		step = 1;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnMaskRelease(){
		if(step == 1){
			controller.ShowMMAndWord(GameSetting.GetInstance().wordManager.GetWord("m2"));
			step ++;
		}
		else if(step > 1){
			
			playerTutorialsController.OnStateOver(1);
			playerTutorialsController.loadTutorialsState(2,0);
		    Destroy(this.gameObject);	
		}
	}
}
