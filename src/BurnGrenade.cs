/*
 * A thrown fire grenade that bursts on its first collision: at once when it hits the Zombie layer,
 * one second later otherwise. The burst plays the explosion sound if sound is on, asks the main
 * camera to shake, spawns a three-second particle effect and hides the grenade. It then damages
 * every Zombie-tagged object within radius on the ground plane and destroys the grenade two
 * seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BurnGrenade : MonoBehaviour {

	private bool hasBursted;
	public GameObject particleObject;
	public float radius = 5;
	public int damage = 50;
	public static float throwRange = 20.0f;
	
	// Use this for initialization
	void Start () {
		hasBursted = false;
		// Config values from GameSetting replace any radius and damage set on the component.
		radius = (float)GameSetting.GetInstance().weaponConfiguration.burnGrenade.range;
		damage = GameSetting.GetInstance().weaponConfiguration.burnGrenade.damage;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision c){
		if (hasBursted == false) {
			if(c.collider.gameObject.layer == LayerMask.NameToLayer("Zombie")){
				burst();
			}else{
				StartCoroutine(delayBurst(1.0f));
			}
			
		}
		// Set after any collision, so later contacts, including those during the one-second delay,
		// never start a second burst.
		hasBursted = true;
	}

	IEnumerator delayBurst(float sec) {
		yield return new WaitForSeconds(sec);
		burst();
	}
	
	private void burst(){
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
			AudioSource.PlayClipAtPoint(Resources.Load("audio/explode", typeof(AudioClip)) as AudioClip,transform.position);
		}
		  
		Camera.main.gameObject.SendMessage("grenadeBoom");
		GameObject particle = Instantiate(particleObject, transform.position, Quaternion.identity) as GameObject;
		Destroy(particle,3);
		MeshRenderer mr = GetComponent<MeshRenderer>();
		mr.enabled = false;
		GameObject[] allBombedZombies = GameObject.FindGameObjectsWithTag("Zombie");
		List<GameObject> toBeBombedZombies = new List<GameObject>(allBombedZombies);
		List<GameObject> tempList = new List<GameObject>();
		Vector3 explodePos = transform.position;
		foreach(GameObject g in toBeBombedZombies){
			// This square test on x and z only drops clearly distant zombies cheaply; any zombie
			// inside the circle also lies inside the square.
			if(Mathf.Abs(g.transform.position.x - explodePos.x) > radius){
				tempList.Add(g);
				continue;
			}
			if(Mathf.Abs(g.transform.position.z - explodePos.z) > radius){
				tempList.Add(g);
				continue;
			}
			
		}
		//select from all the candidates a rectangle range
		
		foreach(GameObject g in tempList){
			toBeBombedZombies.Remove(g);
		}
		tempList.Clear();
		
		//select zombies in the cylinder range.in the rectangle range
		Vector2 explodePos2 = new Vector2(transform.position.x, transform.position.z);
		foreach(GameObject g in toBeBombedZombies){
			Vector2 zombiePos = new Vector2(g.transform.position.x, g.transform.position.z);
			float distance = Vector2.Distance(explodePos2, zombiePos);
			if(distance > radius){
				tempList.Add(g);
			}
		}
		//unselect the zombies out of the cylinder range.
		
		foreach(GameObject g in tempList){
			toBeBombedZombies.Remove(g);
		}
		tempList.Clear();
		
		
		//send message in the range.
		foreach(GameObject g in toBeBombedZombies){
			
			Vector2 zombiePos = new Vector2(g.transform.position.x, g.transform.position.z);
			float distance = Vector2.Distance(explodePos2, zombiePos);
			// Explosion damage falls with distance. With damage 50 and radius 5, a zombie at the
			// centre takes 50, one 2.5 away takes 37.5 and one at the edge takes 25. GotBurned
			// always gets the unscaled damage.
			g.SendMessage("OnExplode",damage * (1 - distance / radius * 0.5f));
			g.SendMessage("GotBurned",damage);
			
		}
		
		
		StartCoroutine(destroySelf());
	}
	
	
	IEnumerator destroySelf() {
		yield return new WaitForSeconds(2);
		Destroy(gameObject);
	}
}
