/*
 * Forwards press and drag events that reach this object to the slider, so touching this object
 * works the slider. With no slider set, the events are dropped.
 */
using UnityEngine;

public class Tutorials_25_MaskHelper : MonoBehaviour {
	public UISlider slider;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnPress (bool pressed)
    {
        if (slider != null) slider.OnPress(pressed);
    }

    /// <summary>
    /// Progress the drag operation as the mouse/touch get moved.
    /// </summary>

    void OnDrag (Vector2 delta)
    {
        if (slider != null) slider.OnDrag(delta);
    }
}
