/*
 * Slides the object along world x by speed every frame and returns it to its starting position
 * when reset is set.
 */
using UnityEngine;

public class Move : MonoBehaviour {

	//用于记录并设置物体初始位置
	private Vector3 originalPosition;

	//设置移动速度
	public float speed = 10.0f;
	//设置是否重置初始位置。当Reset为true时移动物体将回到初始位置
	public bool reset = false;

	void Start () {
		originalPosition = transform.position;
	}

	void Update () {
		transform.position += new Vector3(speed, 0, 0);

		//检查Reset参数，true的时候转换物体位置为初始位置
		if (reset) {
			transform.position = originalPosition;
			// Cleared so the jump back happens once; sliding resumes from the start next frame.
			reset = false;
		}
	}
}
