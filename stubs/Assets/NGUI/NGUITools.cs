// Stand-in for NGUI: NGUITools, the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	/// Volume for PlaySound (the game sets 0 or 1).
	public static float soundVolume = 1f;

	/// Nothing is played; there is no AudioSource to return.
	public static AudioSource PlaySound(AudioClip clip, float volume = 1f, float pitch = 1f) { return null; }

	/// The topmost object of go's hierarchy.
	public static GameObject GetRoot(GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null) t = t.parent;
		return t.gameObject;
	}

	/// The first camera that draws the layer.
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera cam in Camera.allCameras)
			if ((cam.cullingMask & mask) != 0) return cam;
		return null;
	}

	/// The T on go or its nearest ancestor that has one.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
}
