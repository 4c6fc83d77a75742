/*
 * MonoBehaviour with empty Start and Update, so attaching it changes nothing at runtime.
 */
using UnityEngine;

public class KeepFireUp : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        
    }
}
