/*
 * Tracer that iTween flies from the muzzle to a target point. On arrival it can spawn an impact
 * effect at hit and send OnBodyAttacked to zombies around that point, with the same distance
 * filter and scaling the grenade uses. The caller fills the hidden fields (radius, damage, effect,
 * hit) before calling Eject or EjectWithDirector.
 */
using UnityEngine;
using System.Collections.Generic;
public class GunEjectTrace : MonoBehaviour
{
	[HideInInspector]
	public float thumpBurstRadius;
	[HideInInspector]
	public int damage;
    [HideInInspector]
	public GameObject thumpEffect;
    [HideInInspector]
    public RaycastHit hit;

	void Start ()
	{	
	}

	void Update ()
	{	
	}
	
	public void Eject(Vector3 fromPos, Vector3 toPos)
	{
		this.gameObject.transform.position = fromPos;
        float speed = 50;
		// At 50 units per second, a 25-unit shot takes half a second before OnComplete runs.
		iTween.MoveTo(this.gameObject, 
               iTween.Hash("position", toPos, "islocal", false, "speed", speed,
                       "oncomplete", "OnComplete", "oncompletetarget", this.gameObject));
	}
	
	public void EjectWithDirector(Vector3 fromPos, Vector3 director)
	{
		this.gameObject.transform.position = fromPos;
		// Flies 10 times the director vector from the start point. A unit director gives 10 units.
		iTween.MoveTo(this.gameObject, 
		              iTween.Hash("position", fromPos + 10.0f * director, "islocal", false, "speed", 50f,
		            				"oncomplete", "OnComplete", "oncompletetarget", this.gameObject));
	}
	
	/// <summary>
	/// iTween calls this through its oncomplete callback on this object when the move ends.
	/// </summary>
	public void OnComplete()
	{
        if (thumpEffect != null)
        {
            GameObject thump = Instantiate(thumpEffect) as GameObject;
            // Lifts the effect 0.075 along the surface normal and turns its up axis to face out of
            // the surface.
            thump.transform.position = hit.point + hit.normal * 0.075f;
            thump.transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);

            // Impact damage is dealt only when an impact effect exists.
            this.thumpBurst(thump.transform.position);
            Destroy(thump, 2);
        }
        // Turning emission off and delaying destruction by 5 seconds lets particles already
        // emitted play out.
        this.GetComponent<ParticleSystem>().enableEmission = false;
		Destroy (this.gameObject, 5f);
	}
	
	void thumpBurst(Vector3 position)
	{
		GameObject[] zomArray = GameObject.FindGameObjectsWithTag("Zombie");
		List<GameObject> zomList = new List<GameObject>(zomArray);
		List<GameObject> zomNotInBox = new List<GameObject>();
		/// make rect
		Vector3 burstPos =position;
		/// check zombie in rectangle
		foreach(GameObject zom in zomList)
		{
			Vector3 zomPos =zom.transform.position;
			if(Mathf.Abs(zomPos.x - burstPos.x) > thumpBurstRadius)
				zomNotInBox.Add(zom);
			else if(Mathf.Abs(zomPos.z - burstPos.z) > thumpBurstRadius)
				zomNotInBox.Add(zom);
		}
		/// remove zombie out of rect
		foreach (GameObject zom in zomNotInBox)
		{
			zomList.Remove(zom);
		}
		
		Vector2 grenadeLoc = new Vector2(burstPos.x,burstPos.z);
		foreach(GameObject z in zomList)
		{
			Vector3 zomPos = z.transform.position;
			Vector2 zomLoc = new Vector2(zomPos.x,zomPos.z);
			float distance = Vector2.Distance(grenadeLoc, zomLoc);
			
			if(distance > thumpBurstRadius)
			{
				zomNotInBox.Add(z);
			}
		}
		foreach (GameObject zom in zomNotInBox)
		{
			zomList.Remove(zom);
		}
		
		foreach(GameObject z in zomList)
		{
			Vector3 zomPos = z.transform.position;
			Vector2 zomLoc = new Vector2(zomPos.x,zomPos.z);
			float distance = Vector2.Distance(grenadeLoc, zomLoc);
			// With damage 20 and radius 4, a zombie 1 unit away gets 20*(0.25*0.5+0.5)=12.5.
			z.SendMessage("OnBodyAttacked",damage*(distance/thumpBurstRadius * 0.5f + 0.5f));
		}
	}
}
