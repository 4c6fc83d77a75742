/*
 * Component with one empty public Main method and no fields.
 */
using UnityEngine;

[System.Serializable]
public class ExampleAttackComponentJS : MonoBehaviour {
    public void Main () { }
}
