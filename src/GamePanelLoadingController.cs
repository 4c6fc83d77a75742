using UnityEngine;

public class GamePanelLoadingController : MonoBehaviour {
    float alpha = 0;
    public float speed = 2;
	public UITexture[] ts = null;
	// Use this for initialization
	void Start () {
        alpha = 1;
	}
	
	// Update is called once per frame
	void Update () {
        // Alpha starts at 1, so at speed 2 the fade lasts half a second.
        alpha-=speed*Time.deltaTime;
        if (alpha <= 0)
        {
            // Destroy takes effect after this frame, so the textures below still get the final
            // alpha.
            GameObject.Destroy(this.gameObject);
        }
        foreach (UITexture t in ts)
        {
            t.alpha = alpha;
        }
 	}
}
