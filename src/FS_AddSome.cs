/*
 * Clones its own object every second, removing this component from each clone so clones don't
 * spawn more.
 */
using UnityEngine;
using System.Collections;

public class FS_AddSome : MonoBehaviour {

	void Start () {
	StartCoroutine(MakeSomeNewOnes());
	}
	
	IEnumerator MakeSomeNewOnes()
	{
		while(true)
		{
			GameObject go=(GameObject)Instantiate(gameObject);
			Destroy(go.GetComponent<FS_AddSome>());
			
			yield return new WaitForSeconds(1f);
		}
	}
}
