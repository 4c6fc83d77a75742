/*
 * Grenade that bursts once and damages zombies near it. The first collision decides the timing:
 * hitting a Zombie-layer object bursts at once, and hitting anything else bursts one second later.
 * burst plays the sound, shows the particle effect, hides the grenade and narrows all
 * Zombie-tagged objects to those within radius on the ground plane. It then sends each of them a
 * scaled damage value and destroys itself two seconds later.
 */
using UnityEngine;
using System.Collections;

public class HighGrenade : MonoBehaviour {
	private bool hasBursted;
    public GameObject particleObject;
    public static float throwRange = 20;
    public float radius = 5;
    public int damage = 50;

    void Start () {
		hasBursted = false;
        // Values from GameSetting replace whatever radius and damage were set in the inspector.
        radius = (float)GameSetting.GetInstance().weaponConfiguration.highGrenade.range;
        damage = GameSetting.GetInstance().weaponConfiguration.highGrenade.damage;
    }
	
	void Update () {
	}
		
	void OnCollisionEnter(Collision c) {
        if(!hasBursted)
		{
	    	if (c.collider.gameObject.layer == LayerMask.NameToLayer ("Zombie")) {
		 		burst();
            } else {
                StartCoroutine(delayBurst(1));
            }
		}
	    // Set after any collision, so later bounces never start a second burst.
	    hasBursted = true;

    }

    IEnumerator delayBurst(float sec) {
        yield return new WaitForSeconds(sec);
        burst();
    }

    private void burst() {
        if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
            AudioSource.PlayClipAtPoint(Resources.Load("audio/explode", typeof(AudioClip)) as AudioClip, this.transform.position);
        }

        Camera.main.gameObject.SendMessage("grenadeBoom");
        GameObject particle = Instantiate (particleObject, transform.position, Quaternion.identity) as GameObject;
        Destroy (particle, 3);
        // Scaling right after Destroy is fine, because Destroy with a delay only removes the
        // object three seconds later.
        particle.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
        MeshRenderer mr = GetComponent<MeshRenderer> ();
        // The grenade is only hidden here; the object lives until destroySelf so its coroutine and
        // position stay valid.
        mr.enabled = false;
        GameObject[] zombieArray = GameObject.FindGameObjectsWithTag ("Zombie");
        ArrayList zombieList = new ArrayList (zombieArray);
        ArrayList removeList = new ArrayList();
        Vector3 pos = transform.position;
        foreach (GameObject item in zombieList) {
            // A cheap square test on x and z rejects zombies far away before the exact circular
            // distance check.
            if (Mathf.Abs (item.transform.position.x - pos.x) > radius || Mathf.Abs (item.transform.position.z - pos.z) > radius)
                removeList.Add(item);
        }
        foreach (GameObject item in removeList) {
            zombieList.Remove(item);
        }
        Vector2 flatPos = new Vector2(transform.position.x, transform.position.z);
        // removeList still holds the first pass's items, and removing them again finds nothing.
        foreach (GameObject item in zombieList) {
            Vector2 zombieFlatPos = new Vector2(item.transform.position.x, item.transform.position.z);
            float distance = Vector2.Distance(flatPos, zombieFlatPos);
            if(distance > radius)
                removeList.Add(item);
        }
        foreach (GameObject item in removeList) {
            zombieList.Remove(item);
        }

        foreach (GameObject item in zombieList) {
            Vector2 zombieFlatPos = new Vector2(item.transform.position.x, item.transform.position.z);
            float distance = Vector2.Distance(flatPos, zombieFlatPos);
			// Damage falls with distance from full at the centre to half at the edge: with damage
			// 50 and radius 5, a zombie 2.5 away gets 50 × (1 - 0.25) = 37.5.
			item.SendMessage("OnExplode", damage * (1 - distance / radius * 0.5f));
        }
        StartCoroutine(destroySelf());
    }

    IEnumerator destroySelf()
    {
        yield return new WaitForSeconds(2.0f);
        Destroy(this.gameObject);
    }

}
