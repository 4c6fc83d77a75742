/*
 * Keeps its object across scene loads and, while testT is set, tilts it between no rotation and 90
 * degrees about Z.
 */
using UnityEngine;

[ExecuteInEditMode]
public class test : MonoBehaviour
{
	public bool testT;
	public float rate;

	public Vector3 delta;

   void Start()
    {
    if (Application.isPlaying)
    DontDestroyOnLoad(gameObject);
	}
void Update () {



    if (testT)
    {
    // A rate of 0.5 gives 45 degrees.
    transform.rotation = Quaternion.Lerp(Quaternion.identity, Quaternion.Euler(0f, 0f,90f),rate);}
}
    }
