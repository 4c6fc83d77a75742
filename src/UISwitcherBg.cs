/*
 * Builds a unit quad on the object's MeshFilter and gives its MeshRenderer a new material using
 * the "Custom/UISwitcherBg" shader, with bg as _MainTex and mask as _MaskTex. Every frame, rate is
 * written to the material's _Offset. Setting initForce rebuilds the mesh and the material once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UISwitcherBg : MonoBehaviour {

	private MeshFilter meshFilter;
	
	public float rate;
	public Material mat;
	public Texture2D bg;
	public Texture2D mask;
	public bool initForce;
	
	// Use this for initialization
	void Start () {
		initalRenderer();
	}

	private void initalRenderer(){
		meshFilter = gameObject.GetComponent<MeshFilter>();
		
		Mesh mesh = new Mesh();
		
		// Corners at ±0.5 centre the quad on the pivot, so localScale gives its size. Each UV maps
		// to the matching texture corner, and the two triangles share the diagonal from vertex 0
		// to vertex 2.
		Vector3[] vertices = new Vector3[] {new Vector3(0.5f,0.5f),new Vector3(0.5f,-0.5f),
														new Vector3(-0.5f,-0.5f),new Vector3(-0.5f,0.5f)};
														
		Vector2[] uvs = new Vector2[] {new Vector2(1,1),new Vector2(1,0),
														new Vector2(0,0),new Vector2(0,1)};
														
		int[] triangles = new int[] {1,2,0,0,2,3};
		
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		
		meshFilter.sharedMesh = mesh;
		Material material = new Material(Shader.Find("Custom/UISwitcherBg"));
		material.shader = Shader.Find("Custom/UISwitcherBg");
		
		material.SetTexture("_MainTex",bg);
		material.SetTexture("_MaskTex",mask);
		GetComponent<MeshRenderer>().material = material;
		// Keeps the renderer's material so that Update's SetFloat reaches the material that is
		// actually drawn.
		mat = GetComponent<MeshRenderer>().material;
		
		Debug.Log("init texture");
		
	}
	// Update is called once per frame
	void Update () {
		if(initForce){
			DestroyImmediate(meshFilter.sharedMesh);
			DestroyImmediate(mat);
			initalRenderer();
			initForce = false;
		}
		if(mat!=null)
		mat.SetFloat("_Offset",rate);

	}
}
