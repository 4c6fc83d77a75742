/*
 * Fades a masked shader effect onto the camera image: rate rises from 0 by speed per second and is
 * capped at 1 before each blit.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GamePanelCameraEffect : ImageEffectBase {
    public float rate = 0;
    public float speed = 1;
	public Texture2D mask = null;
	public UIRoot root = null;
	private float cutRate = 0;
	// Use this for initialization
	void Start () {
        rate = 0;
		root = transform.parent.GetComponent<UIRoot>();
		float width = root.GetFixedWidth();
		float height = root.activeHeight;
	}
	
	// Update is called once per frame
	void Update () {
		rate += speed * Time.deltaTime;
	}
	void OnRenderImage(RenderTexture source,RenderTexture destination)
	{
		// With speed 1, rate reaches 1 after one second and stays there.
		if (rate > 1)
		{
			rate = 1;
		}
		material.SetFloat("_Rate",rate);
		material.SetTexture("_Mask",mask);
		Graphics.Blit(source,destination,material);
	}
}
