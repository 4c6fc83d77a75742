/*
 * Thrown grenade that explodes once, either on its first contact with a zombie or half a second
 * after its first contact with anything else. The explosion plays sound and particles, hides the
 * mesh, and sends OnExplode to every zombie-tagged object within radius on the ground plane. The
 * grenade object is destroyed two seconds later. Range and damage come from the game settings in
 * Start, so the inspector values are replaced.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Grenade : MonoBehaviour
{
	private bool hasBursted;
	public float radius = 5;
	public int damage = 50;
	public GameObject particleObject;

	public static float throwRange = 20f;
	
	void Start ()
	{
		hasBursted = false;
		radius = (float)GameSetting.GetInstance().weaponConfiguration.normalGrenade.range;
        damage = GameSetting.GetInstance().weaponConfiguration.normalGrenade.damage;
	
	}
	void Update ()
	{
	
	}
	void OnCollisionEnter(Collision c)
	{
		// Only the first collision counts, because hasBursted is set after every contact.
		if(!hasBursted)
		{
			if(c.collider.gameObject.layer == LayerMask.NameToLayer("Zombie"))
			{
				burst();
			}
			else
			{
				StartCoroutine(delayBurst(0.5f));
			}
		}
		hasBursted = true;
	}
	IEnumerator delayBurst(float sec)
	{
		yield return new WaitForSeconds(sec);
		
		burst();
	}
	void burst()
	{

        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            AudioSource.PlayClipAtPoint(Resources.Load("audio/explode", typeof(AudioClip)) as AudioClip, transform.position);
        }

		// Notifies the main camera of the blast through SendMessage.
		Camera.main.gameObject.SendMessage("grenadeBoom");
		GameObject particle = Instantiate (particleObject, transform.position,
		                                   Quaternion.identity) as GameObject;
		Destroy(particle, 3);
		MeshRenderer meshR = GetComponent<MeshRenderer>();
		meshR.enabled = false;
		
		GameObject[] zomArray = GameObject.FindGameObjectsWithTag("Zombie");
		
		List<GameObject> zomList = new List<GameObject>(zomArray);
		List<GameObject> zomNotInBox = new List<GameObject>();
		
		/// set rectangle
		Vector3 grenadePos =this.transform.position;
		/// check zombie in rectangle
		foreach(GameObject zom in zomList)
		{
			Vector3 zomPos =zom.transform.position;
			// A cheap square pre-filter on x and z. The exact circle test follows below, and
			// height is ignored throughout.
			if(Mathf.Abs(zomPos.x - grenadePos.x)>radius)
				zomNotInBox.Add(zom);
			else if(Mathf.Abs(zomPos.z - grenadePos.z)>radius)
				zomNotInBox.Add(zom);
		}
		/// remove zombie out of rect
		foreach (GameObject zom in zomNotInBox)
		{
			zomList.Remove(zom);
		}
		
		Vector2 grenadeLoc = new Vector2(this.transform.position.x,this.transform.position.z);
		foreach(GameObject z in zomList)
		{
			Vector3 zomPos = z.transform.position;
			Vector2 zomLoc = new Vector2(zomPos.x,zomPos.z);
			float distance = Vector2.Distance(grenadeLoc, zomLoc);
			
			if(distance > radius)
			{
				zomNotInBox.Add(z);
			}
		}
		
		foreach (GameObject zom in zomNotInBox)
		{
			// zomNotInBox still holds the square rejects, which are already gone from zomList;
			// Remove simply doesn't find them.
			zomList.Remove(zom);
		}
		
		foreach(GameObject z in zomList)
		{
			Vector3 zomPos = z.transform.position;
			Vector2 zomLoc = new Vector2(zomPos.x,zomPos.z);
			float distance = Vector2.Distance(grenadeLoc, zomLoc);
			// Damage scales from full at the centre to half at the edge. With damage 50 and radius
			// 5, a zombie 2 units away gets 50*(1-0.4*0.5)=40.
			z.SendMessage("OnExplode",damage*(1 - distance/radius * 0.5f));
		}
		StartCoroutine(destroySelf());
	}

    IEnumerator destroySelf()
    {
        yield return new WaitForSeconds(2f);
        Destroy(this.gameObject);
    }

}
