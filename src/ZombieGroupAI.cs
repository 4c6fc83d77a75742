using UnityEngine;

public class ZombieGroupAI : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

	}

	public void OnZombieGotHit(){
		Debug.Log ("OnZombieGotHit");
		// Every tagged zombie in the scene, not just this group, is told to target objects tagged
		// Player.
		GameObject[] zs = GameObject.FindGameObjectsWithTag("ZombieEnemy");
		foreach(GameObject z in zs){
			AIBehaviors beh = z.GetComponent<AIBehaviors>();
			
			if(beh!=null){
				beh.SetPlayerTags(new string[]{"Player"});
			}
		}
	}

}
