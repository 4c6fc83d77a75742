/*
 * Shows a digit by writing it to the material's _Num float; ifa lets the inspector push testNum
 * once.
 */
using UnityEngine;

public class NumSign : MonoBehaviour {
	public Material material;
	public int testNum;
	public bool ifa;
	// Use this for initialization
	void Start () {
		material = renderer.material;
	}
	
	// Update is called once per frame
	void Update () {
		if (ifa)
		{
			setNum(testNum);
			ifa = false;
		}
	}

	public void setNum(int num)
	{
		material.SetFloat("_Num", num);
	}
}
