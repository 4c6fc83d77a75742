/*
 * Destroys its own object destroyTime seconds after it starts, five by default.
 */
using UnityEngine;

[System.Serializable]
public class SM_destroyThisTimed : MonoBehaviour {
    public float destroyTime = 5.0f;
   
    public void Start () {
		Destroy (gameObject, destroyTime);
	}
	
	public void Update () {
		
	}
}
