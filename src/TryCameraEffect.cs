using UnityEngine;

/// <summary>
/// Blits every rendered frame through mat and logs each frame.
/// </summary>
public class TryCameraEffect : MonoBehaviour {
    public Material mat;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    void OnRenderImage(RenderTexture src, RenderTexture dest){
        Debug.Log("OnRenderImage");
        Graphics.Blit(src,dest,mat);
    }
}
