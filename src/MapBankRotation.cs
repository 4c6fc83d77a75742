/*
 * Component whose Start and Update both run no code, so it adds no behaviour.
 */
using UnityEngine;

public class MapBankRotation : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
