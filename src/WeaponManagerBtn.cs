/*
 * Caches, in Awake, the WeaponManagerLogic component on the scene object named
 * "WeaponManagerLogic", so it is ready before any Start runs.
 */
using UnityEngine;

public class WeaponManagerBtn : MonoBehaviour {
    private WeaponManagerLogic mWeaponManagerLogic;
	// Use this for initialization
	void Awake () {
        mWeaponManagerLogic = GameObject.Find("WeaponManagerLogic").GetComponent<WeaponManagerLogic>();
    }
	
	void Start () {
	
	}

    void Update() {

    }

    private void OnClick() {
    }
}
