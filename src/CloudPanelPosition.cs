/*
 * Each frame moves the object to half its parent's world position, so a parent at (10, 4, 0) puts
 * it at (5, 2, 0).
 */
using UnityEngine;

public class CloudPanelPosition : MonoBehaviour {

	// Use this for initialization
    void  Start () {
	
	}
	
	// Update is called once per frame
	void  Update () {
        gameObject.transform.position = this.gameObject.transform.parent.position / 2.0f;
	}
}
