/*
 * Lifts chosen UI objects out from under a tutorial mask and passes taps back to a step
 * controller. After delayInit seconds, Init moves each object in uiPaths and all its children onto
 * the Tutorials layer, noting each one's original layer and panel. It then moves their widgets
 * into this panel and adds a click relay to the trigger object. Mask releases and trigger clicks
 * go by SendMessage to eventObject, which each step controller sets to itself. ShowMaskDisappear
 * fades the mask and undoes every recorded change; run before Init, it stops Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialsUIController : MonoBehaviour {
	public TypewriterEffect description;
	public GameObject mmModeObject;
	public bool debug = false;
	public UIPanel mask;
	public UIRoot root;
	public GameObject eventObject;
	public UILabel notifyLabel;
	public string[] uiPaths;
	public string triggerPath;
	public bool disableOriginalMessage;
	public UIPanel panel;
	private int originalLayer;
	/// <summary>
	/// One entry per object visited by changeLayerRecursively. Init fills it, and ShowMaskDisappear
	/// reads it back to restore layer and panel.
	/// </summary>
	private List<UIInfo> infoList = new List<UIInfo>();

	public float delayShowTime;
	public GameObject [] delayShowObjects;
	
	[HideInInspector]
	public GameObject triggerObject;
	public float delayInit;
	UIButtonMessage triggerButtonMessage;

	void Start () {
		StartCoroutine("Init");
		if(delayShowObjects != null && delayShowObjects.Length > 0){
			StartCoroutine(delayShow());
		}
	}

	public IEnumerator delayShow(){
		yield return new WaitForSeconds(delayShowTime);
		foreach(GameObject g in delayShowObjects){
			g.SetActive(true);
		}


	}


	
	IEnumerator Init(){
		yield return new WaitForSeconds(delayInit);

		panel = GetComponent<UIPanel>();
		root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
		// Null or empty entries are skipped. A path that isn't found is logged and ignored, so
		// that object is simply not raised.
		foreach(string path in uiPaths){
			if(path != null && path.Length > 0){
				GameObject g = GameObject.Find(path);
				if(g != null){
					changeLayerRecursively(g,LayerMask.NameToLayer("Tutorials"));
					Debug.Log("path:" + path);
				}
				else{
					Debug.LogError("Cannot find gameobject:" + path);	
				}
				
				
			}
		}
		
		// Each recorded widget leaves the panel it had when recorded and joins this panel, so the
		// tutorial panel draws it instead.
		foreach(UIInfo info in infoList){
			UIWidget widget = info.g.GetComponent<UIWidget>();
			UIPanel originalPanel = info.originalPanel;
			if(widget != null && originalPanel != null){
				widget.panel = panel;
				originalPanel.RemoveWidget(widget);
		        panel.AddWidget(widget);
			}
		}
		
		triggerObject = GameObject.Find(triggerPath);
		if(triggerObject != null){
			// A UIButtonMessage is expected on the trigger here. It is switched off so only the
			// relay added below reacts to the click.
			if(disableOriginalMessage){
				UIButtonMessage oriMessage = triggerObject.GetComponent<UIButtonMessage>();
				oriMessage.enabled = false;
			}
			// The relay sends OnTriggerClick to this object on click. ShowMaskDisappear destroys
			// it again.
			triggerButtonMessage = triggerObject.AddComponent<UIButtonMessage>();
			triggerButtonMessage.target = gameObject;
			triggerButtonMessage.functionName = "OnTriggerClick";
			triggerButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Ticking debug in the Inspector runs the teardown once.
		if(debug){
			ShowMaskDisappear();
			debug = false;
		}
	}
	
	public void ShowMMAndWord(string word){
		description.ShowText(word);
	}
	
	public void OnMaskRelease(){
		// A release while the typewriter is still writing only completes the text. The next
		// release is forwarded, so text that is mid-reveal needs two taps.
		if(description != null && !description.isFinished ()){
			description.finishLabel();
		}else{
		    eventObject.SendMessage("OnMaskRelease",SendMessageOptions.DontRequireReceiver);
		}
	}
	public void OnTriggerClick(){
		eventObject.SendMessage("OnTriggerClick",SendMessageOptions.DontRequireReceiver);
	}
	
	public void ShowMaskDisappear(){
		StopCoroutine("Init");
		if(mask != null){
			// Fades the mask to alpha 0 over 0.35 seconds.
			TweenAlpha.Begin(mask.gameObject,0.35f,0);
		}
		foreach(UIInfo info in infoList){
			UIWidget widget = info.g.GetComponent<UIWidget>();
			UIPanel originalPanel = info.originalPanel;
			if(widget != null && originalPanel != null){
				panel.RemoveWidget(widget);
				Debug.Log("originalPanel:" + originalPanel.gameObject.name + " " +  widget.gameObject.name + " " + widget.gameObject.activeInHierarchy);
				// Widgets that are now inactive or disabled get no panel instead of rejoining
				// their original one.
				if(widget.gameObject.activeInHierarchy && widget.enabled){
					widget.panel = originalPanel;
                    originalPanel.AddWidget(widget); 
				}
				else{
					widget.panel = null;
				}
				widget.MarkAsChanged();
			}
			Debug.Log("Check object:" + info.g.name);
			info.g.layer = info.originalLayer;
		}
		if(triggerButtonMessage != null){
			Destroy(triggerButtonMessage);
		}
		// Re-enables every UIButtonMessage on the trigger, including the one switched off in Init.
		if(disableOriginalMessage && triggerObject != null){
			UIButtonMessage[] messages = triggerObject.GetComponents<UIButtonMessage>();
			foreach(UIButtonMessage m in messages){
				m.enabled = true;
			}
		}
	}

	class UIInfo{
		public GameObject g;
		public UIPanel originalPanel;
		public int originalLayer ;

		public UIInfo(GameObject g){
			this.g = g;
			if(g.GetComponent<UIWidget>() != null){
				originalPanel = g.GetComponent<UIWidget>().panel;
			}
			originalLayer = g.layer ;
		}
			
	}
	
	/// <summary>
	/// Works depth-first and records each object before changing its layer, so the saved layer is
	/// the pre-tutorial one. A path listed under another listed path is visited twice, and its
	/// second record saves the Tutorials layer.
	/// </summary>
	private void changeLayerRecursively(GameObject g,int layer){
		infoList.Add(new UIInfo(g));
		
		g.layer = layer;
		foreach(Transform t in g.transform){
			changeLayerRecursively(t.gameObject,layer);
		}
	}

}
