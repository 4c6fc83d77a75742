/*
 * Drives the 3D gun preview. Setting weapon resets the holder's rotation, activates only the child
 * in weaponObjs whose name matches the weapon, and sends that child the fire rate through
 * SetFireSpeed. startFire plays the Fire clip on the first active Animation among the children.
 * startR1 and startR2 are scripted bursts, and startR2 also swings the gun before and after its
 * burst. startWeaponAnimation loops both on a fixed timeline, and ShowUpgrade blinks the active
 * gun and spawns a spark at its first child.
 */
using UnityEngine;
using System.Collections;

public class WeaponUI3DController : MonoBehaviour {

    public bool _startFire;
    public bool _startR1;
    public bool _startR2;

    UserWeapon _weapon;

    public UserWeapon weapon
    {
        get
        {
            return _weapon;
        }

        // The setter redraws at once, so assigning the same weapon again still resets the pose.
        set
        {
            _weapon = value;
            updateData();
        }
    }
    
    public GameObject[] weaponObjs;

    GameObject currentActiveWeaponObj;

    public GameObject sparkObject;
    public Camera camera;
    public Shader shader;

    // Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

   public void startFire()
    {
        // Only the first Animation whose object is active gets played. A gun with no active
        // Animation does nothing. A missing Fire clip makes the indexer return null and the next
        // line throw.
        Animation[] animations = transform.GetComponentsInChildren<Animation>();
        Animation anim = null;
        foreach (Animation animation in animations)
        {
            if (animation.gameObject.activeSelf)
            {
                anim = animation;
                break;
            }
        }


        if (anim != null)
        {
            // Fire is rewound to 0 so that a shot fired mid-clip restarts the clip.
            anim["Fire"].normalizedTime = 0;
            anim.Play("Fire");
        }
    }

   IEnumerator startR1()
   {
       // Three shots 0.3 s apart plus a last 0.3 s pause take 1.2 s, which is the 1.2 s
       // startWeaponAnimation waits.
       for (int i = 0; i < 3; i++)
       {
           startFire();
           yield return new WaitForSeconds(0.3f);
       }

       yield return new WaitForSeconds(0.3f);
      
   }

   IEnumerator startR2()
   {
       // With no active gun this does nothing. The timeline is a 1 s swing, shots from 1.2 s for
       // 0.9 s, a 2.3 s hold, then a 1 s turn back. The return turn ends at 5.4 s, which matches
       // the 5.4 s wait in startWeaponAnimation.
       if (currentActiveWeaponObj != null)
       {
           iTween.RotateTo(currentActiveWeaponObj, new Vector3(16.80562f, 320.9536f, 345.5923f), 1.0f);
           yield return new WaitForSeconds(1.2f);

           for (int i = 0; i < 3; i++)
           {
               startFire();
               yield return new WaitForSeconds(0.3f);
           }

           yield return new WaitForSeconds(2.3f);
           iTween.RotateTo(currentActiveWeaponObj, new Vector3(22, 0, 0), 1.0f);
       }
   }

    /// <summary>
    /// Each cycle waits 2 s, runs R1 for 1.2 s, waits 2 s, runs R2 for 5.4 s and waits 2 s, so one
    /// loop lasts 12.6 s. It repeats until the coroutine is stopped.
    /// </summary>
    IEnumerator startWeaponAnimation()
   {
       while (true)
       {
           yield return new WaitForSeconds(2);

           StartCoroutine(startR1());
           yield return new WaitForSeconds(1.2f);
           
           yield return new WaitForSeconds(2);

           StartCoroutine(startR2());
           yield return new WaitForSeconds(5.4f);

           yield return new WaitForSeconds(2);
       }
   
   }


    public void updateData()
    {
        gameObject.transform.rotation = Quaternion.Euler(22, 0, 0);
        foreach (GameObject o in weaponObjs)
        {
            // Guns are matched by GameObject name against weapon.name, and a null weapon throws
            // here. If nothing matches, every gun is hidden and currentActiveWeaponObj keeps the
            // previous gun.
            if (o.name == weapon.name)
            {
                o.SetActive(true);
                currentActiveWeaponObj = o;

                o.SendMessage("SetFireSpeed", (float)_weapon.fireRate);
            }
            else
            {
                o.SetActive(false);
            }
        }
    }

    public void ShowUpgrade()
    {
       // This needs an earlier weapon assignment that activated a gun with WeaponUIBlink and at
       // least one child. The spark is parented to this holder, placed at that child and given the
       // camera's rotation.
       currentActiveWeaponObj.GetComponent<WeaponUIBlink>().blink();
       GameObject spark = Instantiate(sparkObject) as GameObject;

       spark.transform.parent = transform;
       spark.transform.position = currentActiveWeaponObj.transform.GetChild(0).transform.position;
       spark.transform.rotation = camera.transform.rotation;

    }
}
