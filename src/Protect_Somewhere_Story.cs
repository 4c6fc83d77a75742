/*
 * Runs a timed survival round: surviving successTime seconds wins, and an NPC death loses and
 * cancels the timer. Either outcome shows a message and loads scene 0 after three seconds.
 */
using UnityEngine;
using System.Collections;

public class Protect_Somewhere_Story : MonoBehaviour {
	
	private enum StoryState{
		Playing,
		Failed,
		Success,
	}
	
	private StoryState state = StoryState.Playing;
	
	public float successTime = 60;

	// Use this for initialization
	void Start () {
		StartCoroutine("get_success");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnProtectAttack(AIBehaviors_AttackData attackData){
		Debug.Log("OnProtectAttack" + attackData.damage);
		// The attacked target must have an NpcAI component.
		NpcAI npc = attackData.target.GetComponent<NpcAI>();
		npc.OnAttack(attackData.damage);
	}
	
	public void OnNpcDie(){
		Debug.Log("OnNpcDie");
		if(state != StoryState.Playing) return;
		state = StoryState.Failed;
		StartCoroutine(returnToMainPanel());
		// Stopping by name works only because the coroutine was started with its string name.
		StopCoroutine("get_success");
	}
	IEnumerator returnToMainPanel(){
		yield return new WaitForSeconds(3.0f);
		Application.LoadLevel(0);
	}
	
	void OnGUI(){
		// The 200x100 box is centred by offsetting half its size from the screen centre.
		if(state == StoryState.Failed){
			GUI.TextField(new Rect(Screen.width/2-100, Screen.height/2-50, 200, 100), "YOU LOSS");
		}else if(state == StoryState.Success){
			GUI.TextField(new Rect(Screen.width/2-100, Screen.height/2-50, 200, 100), "YOU WIN");
		}
	}
    IEnumerator get_success()
    {
         yield return new WaitForSeconds(successTime);
         state = StoryState.Success;
        StartCoroutine(returnToMainPanel());
        
        yield return null;
    }
}
