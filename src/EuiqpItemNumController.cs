/*
 * Count badge on an equip slot. setNum shows the count; -1 means the slot holds no item and hides
 * the badge.
 */
using UnityEngine;

public class EuiqpItemNumController : MonoBehaviour {
	public UILabel numLabel;

	public void setNum(int num){
		gameObject.SetActive(num >= 0);
		numLabel.text = num.ToString();
	}
}
