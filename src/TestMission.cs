using UnityEngine;

/// <summary>
/// Editor test helper: ticking test resets the game settings once.
/// </summary>
public class TestMission : MonoBehaviour {
    public bool test;
    public int index;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(test){
            GameSetting.GetInstance().reset();
            test = false;
        }
	}
}
