/*
 * Forwards NGUI press, drag and scroll events from this button to a UIDraggablePanel, which is
 * looked up among its parents when none is set, so dragging a button scrolls its list. Nothing is
 * forwarded while the component is disabled, the object is inactive, or no panel was found.
 */
using UnityEngine;

public class UITableButton : MonoBehaviour {
	
	public UIDraggablePanel draggablePanel;
	
	// Use this for initialization
	void Start () {
		
		
		if(draggablePanel == null){
			draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnPress (bool pressed)
	{
		
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel!=null)
		{
			draggablePanel.Press(pressed); 
		}
	}

	void OnDrag (Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel!=null)
		{
			draggablePanel.Drag();
		}
	}
	
	void OnScroll (float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel!=null)
			draggablePanel.Scroll(delta);
	}
}
