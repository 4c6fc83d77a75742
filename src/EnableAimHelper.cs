/*
 * Runs once when its object starts: it finds the scene object named SnipUIManager, turns on that
 * manager's aim helper flag and calls updateData so the UI redraws with it; when the object is
 * missing it only logs.
 */
using UnityEngine;

public class EnableAimHelper : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameObject snipUIManagerGameObject = GameObject.Find("SnipUIManager");
        if (snipUIManagerGameObject != null)
        {
            SnipUIManager snipUIManager = snipUIManagerGameObject.GetComponent<SnipUIManager>();
            if (snipUIManager != null)
            {
                snipUIManager.showAimHelper = true;
                snipUIManager.updateData();
            }
        }
        else
        {
            Debug.Log("Not find SnipUIManager");
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
