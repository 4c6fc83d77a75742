/*
 * Holds an escort target's health and reports it as a fraction to the StoryController. It shows a
 * percentage on numGroupSign and, at zero, notifies the controller and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class ProtectTarget : MonoBehaviour {
			
	public float hp = 100;
	private float maxHp;
	private StoryController storyController;
	public NumGroupSign numGroupSign;

	// Use this for initialization
	void Start () {
		storyController = GameObject.Find("StoryController").GetComponent<StoryController>();
		maxHp = hp;
		storyController.OnNPCUpdateHp(hp/maxHp);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ApplyDamageFromLeft(Damage d){
		ApplyDamage(d);
	}
	
	public void ApplyDamageFromRight(Damage d){
		ApplyDamage(d);
	}	

	public void ApplyDamage(Damage d){
		float damage = d.damage;
		// Damage is ignored entirely unless the story is in protect mode.
		if(storyController.isProtectMode){
			if(hp > 0){
				hp -= damage;
				
				// A living target never shows 0: with maxHp 100 and hp 0.4, percent is 0 and
				// becomes 1. A 0 is shown only on hits after death.
				int percent = (int)((hp / maxHp) * 100);
				if(percent < 0)
					percent = 0;
				if(percent == 0)
					percent = 1;
				numGroupSign.setNum(percent);
				if(hp <= 0){
					hp = 0;
					StartCoroutine(die());
				}
			}else{
				if(storyController.isProtectMode)
					numGroupSign.setNum(0);
			}
			storyController.OnNPCUpdateHp(hp/maxHp);
		}
	}
	
	public virtual IEnumerator die(){
		gameObject.tag = "Untagged";
		yield return new WaitForSeconds(0);
		GameObject.Find("StoryController").SendMessage("OnNPCDie");
		Destroy(gameObject);
	}
}
