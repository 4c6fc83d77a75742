/*
 * Loads a texture kept under Resources, such as the dissolve noise the zombies fade out with.
 */
using UnityEngine;

public class ResourcesByPrefab {
	public static Texture LoadTextureByPrefab(string path) {
		return Resources.Load(path, typeof(Texture)) as Texture;
	}
}
