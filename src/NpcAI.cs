/*
 * Passes incoming damage to the sibling AIBehaviors. When health reaches zero or below, it
 * notifies a configured listener by sending it methodName with this component.
 */
using UnityEngine;

public class NpcAI : MonoBehaviour 
{
	public GameObject listener;
	public string methodName;
	
	private AIBehaviors fsm;

	// Use this for initialization
	void Awake () 
	{
		fsm = GetComponent<AIBehaviors>();
	}
	
	void Start () 
	{
	}

	void Update () 
	{
	
	}

	public void OnAttack(float damage)
	{
		if (fsm != null)
		{
			// Health is logged before the hit is applied.
			Debug.Log("NPC OnAttack:" + fsm.health);
			fsm.GotHit(damage);

			if (fsm.health <= 0)
				die();
		}
	}

	void die()
	{
		if (listener != null && methodName != null)
		{
			// send the message to an arbitrary script attached to the game object
			listener.SendMessage(methodName, this);
		}
	}

	public void OnComplete() {
		Debug.Log("OnComplete");
	}

}
