/*
 * Shakes the cameras. boom nudges this object up by shake over 0.05 seconds, then back down by the
 * same amount. grenadeBoom punches this object's position and weaponCamera's rotation for one
 * second along a vector turned by a random roll angle, with strengths taken from
 * AdMangager.Instance.
 */
using UnityEngine;

public class CameraBoom : MonoBehaviour {

	public GameObject weaponCamera;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void boom(float shake){
		iTween.MoveBy(gameObject,iTween.Hash("amount", new Vector3(0, shake,0), "time",0.05f,"oncompletetarget", gameObject, "oncomplete", "OnComplete", "oncompleteparams", -shake));
	}
	public void OnComplete(float shake){
		iTween.MoveBy(gameObject,iTween.Hash("amount", new Vector3(0, shake,0),"time",0.05f));
	}

	public void grenadeBoom(){
		Quaternion q = Quaternion.Euler(new Vector3(0,0, Random.Range(0,AdMangager.Instance.maxRandom)));
		iTween.PunchPosition(gameObject,iTween.Hash("amount", q * new Vector3(AdMangager.Instance.MainCameraCoefficient,AdMangager.Instance.MainCameraCoefficient,0), "time", 1.0f));
		iTween.PunchRotation(weaponCamera,iTween.Hash("amount", q * new Vector3(AdMangager.Instance.WeaponCameraCoefficient,AdMangager.Instance.WeaponCameraCoefficient,0), "time", 1.0f));
		
	}
}
