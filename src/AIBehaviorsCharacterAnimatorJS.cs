/*
 * Component whose only member is an empty public Main method.
 */
using UnityEngine;

[System.Serializable]
public class AIBehaviorsCharacterAnimatorJS : MonoBehaviour {
    public void Main () { }
}
