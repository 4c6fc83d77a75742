/*
 * Copies color onto this object's UILabel every frame, so changes made to color while running show
 * at once.
 */
using UnityEngine;

public class LabelColorChanger : MonoBehaviour {

    public Color color;
    private UILabel label;
	// Use this for initialization
	void Start () {
        label = this.gameObject.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
        label.color = color;
	}
}
