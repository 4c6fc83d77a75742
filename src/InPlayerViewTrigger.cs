/*
 * Trigger that fires when the state machine's position shows on the main camera's screen and the
 * camera's forward ray meets nothing. The camera is looked up in Init and looked up again during
 * evaluation if it was missing. Without a main camera the trigger always returns false.
 */
using UnityEngine;

/// <summary>
/// Trigger that Evaluates to All only if FSM gameObject is in Players cameraView
/// </summary>
public class InPlayerViewTrigger : BaseTrigger {
	
	private Camera mainCam;
	
	/// <summary>
	/// Init the Trigger and check if a mainCamera exist. If not TriggerEvaluator
	/// will never return true by this trigger as it will never be able to evaluate to true.
	/// </summary>
	protected override void
	Init ()
	{
		mainCam = Camera.mainCamera;
		if (mainCam == null) {
			Debug.LogWarning ("No main camera found, 'InPlayerViewTrigger' will not work without a main camera.");
			
		}
	}
	
	/// <summary>
	/// Evaluate if Fsm is in Players cameraView.
	/// </summary>
	/// <param name='fsm'>
	/// Finite State Machine
	/// </param>
	protected override bool
	Evaluate (AIBehaviors fsm)
	{
		return CheckIfInPlayerCameraView (fsm.transform.position);
	}
		
	/// <summary>
	/// Checks if target Position is in PlayerCamera view  without any obstructions.
	/// </summary>
	/// <returns>
	/// True if target Position is in PlayerCamera view otherwise false.
	/// </returns>
	/// <param name='fsmPosition'>
	/// FsmPosition
	/// </param>
	public bool CheckIfInPlayerCameraView (Vector3 fsmPosition)
	{
		if (mainCam == null) {
			// Looking the camera up again lets the trigger start working if a main camera appears
			// after Init.
			mainCam = Camera.mainCamera;
		}
		if (mainCam != null) {
				
			
		
			Vector3 fsmPosOnScreen = mainCam.WorldToScreenPoint (fsmPosition);
				
			// z above zero keeps points behind the camera out, and x and y must lie strictly
			// inside the screen rectangle.
			if (fsmPosOnScreen.z > 0f
					&& fsmPosOnScreen.x > 0f && fsmPosOnScreen.x < Screen.width
					&& fsmPosOnScreen.y > 0f && fsmPosOnScreen.y < Screen.height) {
				
	
				Ray ray = new Ray (mainCam.transform.position, mainCam.transform.forward);
			
				RaycastHit hit;
	
				// The body runs only when the forward ray hits nothing within 1000 units, and then
				// hit holds no transform.
				if (!Physics.Raycast (ray, out hit, 1000)) {
					//check if camera is not obstructed by something
					Transform transform = this.transform;
					Transform hitTransform = hit.transform;
					// This walks up from this object through its parents, looking for the
					// transform the ray hit; any match returns false.
					while (transform!=null)
					{
						if (transform == hitTransform) {
							return false;
						}
						transform = transform.parent;
					}
					return true;
				} 
				
			} 
		}
		return false;
	}
}
