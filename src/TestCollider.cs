/*
 * Spawns a copy of g1 as a child of this object every half second for as long as the object runs,
 * each at the local origin with a random rotation, and counts the copies in count.
 */
using UnityEngine;
using System.Collections;

public class TestCollider : MonoBehaviour {
    public GameObject g1;
    public int count;
	// Use this for initialization
	void Start () {
        StartCoroutine( generateG1() );
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    IEnumerator generateG1(){
        while(true){
            GameObject copy = GameObject.Instantiate(g1) as GameObject;
            copy.transform.parent = gameObject.transform;
            copy.transform.localPosition = Vector3.zero;
            copy.transform.localRotation = Random.rotation;
            count ++;
            yield return new WaitForSeconds(0.5f);
        }
    }
}
