/*
 * Starts one randomly chosen clip from animList on the Animation component, playing at a random
 * speed between minSpeed and maxSpeed.
 */
using UnityEngine;

[System.Serializable]
public class SM_animRandomizer : MonoBehaviour {
    public AnimationClip[] animList;
    public AnimationClip actualAnim;
    public float minSpeed = 0.7f;
    public float maxSpeed = 1.5f;
   
    public void Start()
    {
		// Integer Random.Range excludes its upper bound, so the index stays below animList.Length.
		float randomizeAnim = Mathf.Round(Random.Range(0, animList.Length));
        actualAnim = animList[System.Convert.ToInt32(randomizeAnim)];
        animation.Play(actualAnim.name);
        animation[actualAnim.name].speed = Random.Range(minSpeed,maxSpeed);
    }
}
