using UnityEngine;

/// <summary>
/// Back-button handler that returns to the previous level.
/// </summary>
public class ToolsLogic : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    public void OnBack(){
        LevelController.GetInstance().backLastLevel();
    }
}
