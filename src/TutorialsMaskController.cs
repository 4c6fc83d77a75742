/*
 * Fades in a tutorial mask and passes the material a cut-out rectangle (_Rect) around maskHelper
 * and an opacity (_Alpha) each frame.
 */
using UnityEngine;

public class TutorialsMaskController : MonoBehaviour {
    public Transform maskHelper;
    public UIRoot root;
    public float alpha;
    public float acc = 1.5f;
	// Use this for initialization
	void Start () {
        root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
        alpha = 0;
        Update();
	}
	
	// Update is called once per frame
	void Update () {
        // alpha moves by acc per frame, not per second, so acc 1.5 takes it from 0 to the 0.5 cap
        // in one frame. disappear's -1.5 takes it to 0 on the next frame, and either bound sets
        // acc to 0.
        alpha += acc;

        if(alpha > 0.5f)
        {
            alpha = 0.5f;
            acc = 0;
        }
        
        if(alpha < 0)
        {
            alpha = 0;
            acc = 0;
        }
        
		if(root != null){
			float w = root.GetFixedWidth(),h = root.activeHeight;
			if(maskHelper != null && renderer != null && maskHelper.gameObject.activeSelf){							
				Vector3 lowerLeft = maskHelper.localPosition - new Vector3(maskHelper.localScale.x,maskHelper.localScale.y,0)/2;
				Vector3 upperRight = maskHelper.localPosition + new Vector3(maskHelper.localScale.x,maskHelper.localScale.y,0)/2;
				// Converts the helper's edges to 0–1 fractions of the UI with y flipped. Width 960
				// with a helper at x 0 and x-scale 96 gives left 0.45 and right 0.55.
				Vector4 rect = new Vector4(lowerLeft.x/w+0.5f,-upperRight.y/h+0.5f,upperRight.x/w+0.5f,-lowerLeft.y/h+0.5f);
				renderer.material.SetVector("_Rect",rect);
                renderer.material.SetFloat("_Alpha",alpha);
			}else{
				renderer.material.SetVector("_Rect",new Vector4(0,0,0,0));
                renderer.material.SetFloat("_Alpha",alpha);
			}
		}
	}
    
    public void disappear()
    {
        acc = -1.5f;
    }
}
