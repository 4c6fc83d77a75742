/*
 * A one-row grid like NGUI's UIGrid, but centred: Reposition spaces the active children cellWidth
 * apart around x = 0, in child order, keeping each child's y and z.
 */
using UnityEngine;

public class UIGridMid : MonoBehaviour {
	public float cellWidth = 200f;

	public void Reposition(){
		int count = 0;
		foreach(Transform t in transform){
			if(t.gameObject.activeSelf){
				count++;
			}
		}
		float x = -(count - 1) * cellWidth / 2f;
		foreach(Transform t in transform){
			if(t.gameObject.activeSelf){
				t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z);
				x += cellWidth;
			}
		}
	}
}
