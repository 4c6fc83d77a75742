/*
 * Stands in for iTweenPath (iTween's named path component): an enabled path registers its nodes
 * under its name (case ignored), and GetPath returns a copy of them, or null when no path has
 * that name.
 */
using UnityEngine;
using System.Collections.Generic;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>() { Vector3.zero, Vector3.zero };

	private static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	void OnEnable()
	{
		paths[pathName.ToLower()] = this;
	}

	void OnDisable()
	{
		if (paths.ContainsKey(pathName.ToLower()) && paths[pathName.ToLower()] == this)
			paths.Remove(pathName.ToLower());
	}

	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath path;
		if (paths.TryGetValue(requestedName.ToLower(), out path) && path != null)
			return path.nodes.ToArray();
		Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
		return null;
	}
}
