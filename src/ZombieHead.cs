/*
 * Scales a zombie's head each frame by a rate read from the player or endless-sniper controller in
 * the scene. Hits on the head are forwarded to the zombie's brain object as head or body damage
 * messages.
 */
using UnityEngine;

public class ZombieHead : MonoBehaviour {
	public GameObject zombieAI;// brain
	private IZombieEnvironment iZombieEnvironment;

	// Use this for initialization
	void Start () {
        // The first name is tried, then the second; the environment comes from whichever of the
        // two component types is found first.
        GameObject env = GameObject.Find("!!!FPS Player Main");
        if (env == null) {
            env = GameObject.Find("EndlessSniperController");
        }
        if (env != null) {
            iZombieEnvironment = env.GetComponent<PlayerPropsManager>();
            if (iZombieEnvironment == null) {
                iZombieEnvironment = env.GetComponent<EndlessSniperController>();
            }
        }

	}
	
	// Update is called once per frame
	void Update () {
	
	}
    private void LateUpdate() {
        if (iZombieEnvironment != null) {
            // Set in LateUpdate, after animation has run, so this uniform scale wins over any
            // animated head scale; e.g. a rate of 2 doubles the head.
            this.transform.localScale = Vector3.one * iZombieEnvironment.headLargenRate;
        }
    }
	void FixedUpdate () {}
	void OnAnimatorIK(int layerIndex){
		
		Debug.Log ("OnAnimatorIK:" + layerIndex);
	}
	void OnAnimatorMove (){
		Debug.Log ("OnAnimatorMove");
	}

	public void ApplyDamage(float damage){
		// SendMessage calls OnHeadAttacked by name on the scripts of the zombieAI object.
		zombieAI.SendMessage("OnHeadAttacked",damage);
	}
    /// <summary>
    /// 用以大力神没有爆头特效
    /// </summary>
    /// <param name="damage"></param>
    public void ApplyDamageNoHeadFeature(float damage) {
        zombieAI.SendMessage("OnBodyAttacked", damage);
    }
}
