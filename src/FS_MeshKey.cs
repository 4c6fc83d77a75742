/*
 * Pairs a material with a static flag; without Equals overrides, keys compare by reference.
 */
using UnityEngine;

public class FS_MeshKey  {
	
	public	bool	isStatic=false;
	public	Material	mat;
	
	public	FS_MeshKey(Material m,bool s){
		isStatic=s;
		mat=m;
	}
	
}
