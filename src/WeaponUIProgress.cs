/*
 * Renders a progress bar as a generated unit quad with its own material, built from the Custom/
 * shader named by shaderName and from progressBarTexture. Every frame it feeds the material the
 * fill rate, nextLevelRate, screenRate, the x scale as width, and a triangle wave in 0..1. aimTo
 * moves rate linearly toward a target over a given time and then snaps both rates to their
 * targets. It runs in the editor too, where ticking initForce rebuilds the mesh and material.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WeaponUIProgress : MonoBehaviour {
    public Texture2D progressBarTexture;

    public Material mat;

    public float rate = 0.5f;

    public float nextLevelRate = 0.6f;

    public float screenRate = 1.0f;

    public MeshFilter meshFilter;

    public bool initForce;

    public string shaderName = "WeaponUIProgress";

    float speed;
    float targetRate;
    float targetNextLevelRate;
    float duration;
    float startTime;
    
	// Use this for initialization
	void Start () {
        initalRenderer();
	}

    void initalRenderer()
    {
        meshFilter = gameObject.GetComponent<MeshFilter>();

        Mesh mesh = new Mesh();
        

        // The corners run from top right clockwise with matching UVs, and triangles 1-2-0 and
        // 0-2-3 cover the square.
        Vector3[] vertices = new Vector3[] { new Vector3(0.5f, 0.5f), new Vector3(0.5f, -0.5f), new Vector3(-0.5f, -0.5f), new Vector3(-0.5f, 0.5f)};
        
        Vector2[] uv = new Vector2[] { new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 0), new Vector2(0, 1) };

        int[] triangles = new int[] { 1, 2, 0, 0, 2, 3 };

        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        meshFilter.sharedMesh = mesh;

        // Each call makes a new mesh and a new material, so this bar's parameters do not touch
        // other bars.
        Material material = new Material(Shader.Find("Custom/" + shaderName));
        
        material.SetTexture("_MainTex", progressBarTexture);
        this.GetComponent<MeshRenderer>().sharedMaterial = material;

        mat = this.GetComponent<MeshRenderer>().sharedMaterial;
    }
	
	// Update is called once per frame
	void Update () {

        if (initForce)
        { 
            DestroyImmediate(meshFilter.sharedMesh);
            DestroyImmediate(mat);
            initalRenderer();
            initForce = false;
        }

      
        if (mat != null)
        {
            // While the window is open, rate grows by speed per second. On the first frame after
            // it, rate and nextLevelRate snap to their targets and startTime returns to 0, so the
            // snap happens only once. nextLevelRate is never animated, only snapped.
            if (Time.time < startTime + duration)
            {
                rate += speed * Time.deltaTime;
            }
            else if (startTime > 0)
            {
                rate = targetRate;
                nextLevelRate = targetNextLevelRate;
                startTime = 0;
            }
            
            mat.SetFloat("_Offset", rate);
            mat.SetFloat("_NextLevel", nextLevelRate);
            mat.SetFloat("_ScreenHeight", screenRate);
            mat.SetFloat("_Width", this.transform.localScale.x);

            // time is Time.time modulo 2, folded so it rises over 0..1 and falls back. For
            // example, 3.4 becomes 1.4 and then 0.6.
            float time = Time.time - (int)(Time.time / 2.0f) *2 ;

            if (time > 1)
            {
                time = 2.0f - time;
            }
            mat.SetFloat("_DeltaT", time);
        }
	}


    public void aimTo(float rate, float nextLevelRate, float time)
    {
        targetRate = rate;
        targetNextLevelRate = nextLevelRate;
        // speed is the distance divided by the time; going from 0.2 to 0.8 in 2 s gives 0.3 per
        // second. A time of 0 leaves the window empty, so the next frame snaps straight to the
        // targets.
        speed = (targetRate - this.rate)/time;
        startTime = Time.time;
        duration = time;
        Debug.Log("AimTo:" + rate + " speed:" + nextLevelRate);
    }

    public void clearAim()
    {
        // Only the targets are cleared, so an aim still running snaps rate and nextLevelRate to 0
        // when it ends.
        targetRate = 0;
        targetNextLevelRate = 0;
        
    }
}
