/*
 * Base holding the tutorial player controller and UI controller references.
 */
using UnityEngine;

//Base class
public class TutorialsBase : MonoBehaviour {
    public PlayerTutorialsController playerTutorialsController;
    public TutorialsUIController controller;
}
