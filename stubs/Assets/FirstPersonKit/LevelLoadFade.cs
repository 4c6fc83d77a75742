/*
 * Stands in for LevelLoadFade of the first-person kit, the fade object FPSPlayer instantiates.
 * FadeAndLoadLevel keeps the object across a load and fades over fadeLength seconds of game time
 * (nothing is drawn): a fade in (start of a level) then just removes the object; a fade out then
 * reloads the current level (Application.loadedLevelName) before removing it.
 */
using UnityEngine;
using System.Collections;

public class LevelLoadFade : MonoBehaviour
{
	public void FadeAndLoadLevel(Color color, float fadeLength, bool fadeIn)
	{
		DontDestroyOnLoad(gameObject);
		StartCoroutine(DoFade(fadeLength, fadeIn));
	}

	private IEnumerator DoFade(float fadeLength, bool fadeIn)
	{
		for (float time = 0; time < fadeLength; time += Time.deltaTime)
			yield return null;
		if (!fadeIn)
			Application.LoadLevel(Application.loadedLevelName);
		Destroy(gameObject);
	}
}
