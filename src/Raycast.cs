/*
 * Moves a marker to where the mouse ray hits a collider, and while the left button is held spawns
 * the selected prefab there with the marker's rotation. Space and Up step the selection forward
 * and Down steps it back, wrapping at both ends. The GUI text shows the current index.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Raycast : MonoBehaviour {
	public GameObject moveThis;
	public RaycastHit hit;
	public GameObject[] createThis;
	public float cooldown = 0;
	public float changeCooldown = 0;
	public int selected = 0;
	public GUIText writeThis;
	private float rndNr;
	public void Start () {
		writeThis.text = selected.ToString();
	}
	public void Update () {
		// Both timers drop by frame time, so the 0.1 second reset lets a held button spawn about
		// ten prefabs a second.
		if (cooldown > 0) {
			cooldown = cooldown - (Time.deltaTime);
		}

		if (changeCooldown > 0) {
			changeCooldown = changeCooldown - (Time.deltaTime);
		}

		var ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		if (Physics.Raycast (ray, out hit)) {
			moveThis.transform.position = hit.point;
			if (Input.GetMouseButton (0)) {
				if (!(cooldown > 0)) {
					UnityEngine.Object.Instantiate (createThis[selected], moveThis.transform.position, moveThis.transform.rotation);
					cooldown = 0.1F;
				}

				
			}

			
		}

		if (Input.GetKeyDown (KeyCode.Space)) {
			if (!(changeCooldown > 0)) {
				selected = selected + 1;
				// With three prefabs, stepping past index 2 wraps to 0.
				if (selected > createThis.Length - 1) {
					selected = 0;
				}

				writeThis.text = selected.ToString();
				changeCooldown = 0.1F;
			}

			
		}

		if (Input.GetKeyDown (KeyCode.UpArrow)) {
			if (!(changeCooldown > 0)) {
				selected = selected + 1;
				if (selected > createThis.Length - 1) {
					selected = 0;
				}

				writeThis.text = selected.ToString();
				changeCooldown = 0.1F;
			}

			
		}

		if (Input.GetKeyDown (KeyCode.DownArrow)) {
			if (!(changeCooldown > 0)) {
				selected = selected - 1;
				// From 0, Down wraps to the last index.
				if (selected < 0) {
					selected = createThis.Length - 1;
				}

				writeThis.text = selected.ToString();
				changeCooldown = 0.1F;
			}

			
		}


	}


}
