/*
 * Pairs a damage amount with an optional target; the one-argument constructor leaves target null.
 */
using UnityEngine;

public class Damage {
	public float damage;
	public object target;
	public Damage(float damage,object target){
		this.damage = damage;
		this.target = target;
	}
	public Damage(float damage){
		this.damage = damage;
		target = null;
	}
}
