/*
 * AI behaviour trigger that is true only on the frame the configured key is released; it needs no
 * setup in Init.
 */
using System;

using UnityEngine;

[Serializable]
public class KeyUpTrigger : BaseTrigger
{
    public KeyCode keycode = KeyCode.E;

    protected override void Init()
    {
    }

    protected override bool Evaluate(AIBehaviors fsm)
    {
        return Input.GetKeyUp(keycode);
    }
}
