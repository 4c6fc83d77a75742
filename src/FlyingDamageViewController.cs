/*
 * Shows a damage number on the label and destroys the object one second later.
 */
using UnityEngine;

public class FlyingDamageViewController: MonoBehaviour {

	public UILabel label;

	void Start () {
	
	}
	

	void Update () {
	
	}

	public void setDamage(int damage){
		label.text = damage.ToString();
		GameObject.Destroy(gameObject , 1.0f);
	}
}
