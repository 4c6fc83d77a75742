/*
 * An NcEffectBehaviour subclass whose Unity event methods are all empty.
 */
using UnityEngine;

public class EffectScriptSample : NcEffectBehaviour
{
	void Awake()
	{
	}


	void Start()
	{
	}


	void Update()
	{
	}


	void FixedUpdate()
	{
	}


	public void LateUpdate()
	{
	}


	void OnDrawGizmos()
	{
	}
}
